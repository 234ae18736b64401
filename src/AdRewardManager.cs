/*
 * Grants the reward for a watched video ad. Start finds the AdfurikunMovieRewardUtility object and
 * wires its prepare, close and failure callbacks. A close sets isReward, and the next Update
 * clears it and starts one coroutine: ReMember in battle, GetCoin otherwise. Close and failure
 * both set Time.timeScale back to 1 and restart the BGM.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

public class AdRewardManager : MonoBehaviour {

    private AdfurikunMovieRewardUtility adfuriRewardUtilty;

    public bool isBattle;
    public GameObject coinPrefab;
    public GameObject coinPos;
    public GameObject CoinNum;

    bool isReward;

    /// <summary>
    /// Coin amount to grant, set by other code; GetCoin pays it out in steps of 10.
    /// </summary>
    public static int getCoinNum;

    /// <summary>
    /// Static so other scripts can check whether an ad is ready; Start clears it and PrepareSuccess
    /// sets it.
    /// </summary>
    public static bool isLoadFinish;

    void Start() {

        GameObject obj = GameObject.Find("AdfurikunMovieRewardUtility");
        adfuriRewardUtilty = obj.GetComponent<AdfurikunMovieRewardUtility>();
        adfuriRewardUtilty.onPrepareSuccess = PrepareSuccess;
        adfuriRewardUtilty.onCloseAd = FinishCallback;
        adfuriRewardUtilty.onFailedPlaying = FailedCallback;

        isLoadFinish = false;
    }


    void Update(){

        if(isReward){
            isReward = false;
            try{
                if(isBattle){
                    StartCoroutine(ReMember());

                }else{
                    StartCoroutine(GetCoin());
                }

            }catch(System.Exception e){
                Debug.Log(e.Message);
            }
        }
    }

    private void PrepareSuccess(string appId)
    {
        isLoadFinish = true;
        Debug.Log("AdRewardManager_PrepareSuccess");
    }

    private void FinishCallback(string appId, string adnetworkKey)
    {
        isReward = true;
        Time.timeScale = 1;
        SoundManager.Instance.RestartBGM();
        Debug.Log("AdRewardManager_FinishCallback");
        
    }

    private void FailedCallback(string appId, string adnetworkKey)
    {
        isReward = false;
        Time.timeScale = 1;
        SoundManager.Instance.RestartBGM();
        Debug.Log("AdRewardManager_FailedCallback");
    }


    /// <summary>
    /// Writes MainManager's backup copies of the selected and owned player lists over the ES2 keys
    /// they were loaded from.
    /// </summary>
    IEnumerator ReMember(){
        SelectedPlayerList selectedPlayerList = GameObject.Find("MainManager").GetComponent<MainManager>().backupSelectedPlayerList;
        ES2.Save<SelectedPlayerList>(selectedPlayerList, "selectedPlayerList");  
        GetPlayerList getPlayerList = GameObject.Find("MainManager").GetComponent<MainManager>().backupGetPlayerList;
        ES2.Save<GetPlayerList>(getPlayerList, "getPlayerList");  

        yield return null;
    }

    IEnumerator GetCoin(){

        GameObject homePlayer = GameObject.Find("HomePlayer(Clone)");
        Vector3 pos = homePlayer.transform.position;

        List<GameObject> coins = new List<GameObject>();

        // One coin per full 10: getCoinNum 35 gives 3 iterations and adds 30; below 10 nothing is
        // granted.
        for(int i=0; i< getCoinNum/10; i++){

            GameObject myCoin = Instantiate(coinPrefab, new Vector3(0f, -100f, 0f), Quaternion.identity);

            myCoin.transform.SetParent(coinPos.transform ,false);
            // SetParent with false keeps local values, then the world position is set directly to
            // (0, -2, 0) as the start of the flight.
            myCoin.transform.position = new Vector3(0f, -2f, 0f);

            myCoin.transform.DOScale(new Vector3(2f, 2f, 2f), 0.2f);
            myCoin.transform.DOMove(coinPos.transform.position, 0.8f);

            yield return new WaitForSeconds(0.1f);

            // Read again each step so the text and stored value rise together; a missing key
            // starts at 100, so the first coin shows 110.
            int coin = PlayerPrefs.GetInt("coin" , 100);
            CoinNum.GetComponent<Text>().text = (coin + 10).ToString();
            PlayerPrefs.SetInt("coin" , coin + 10);
            SoundManager.Instance.PlayCoinSE();

            coins.Add(myCoin);
        }

        // All coins are destroyed together 0.5 s after the last one is added.
        yield return new WaitForSeconds(0.5f);

        foreach(GameObject coin in coins){
            Destroy(coin);
        }

    }
}
