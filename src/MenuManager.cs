/*
 * Drives the main menu. On start it shows the saved player's name and level and, unless ads have
 * been turned off, shows an interstitial ad. Each button handler plays a sound, moves the load
 * image and loads its target scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    private AdfurikunUtility adfuri;
    GameObject adInst = null;     //広告格納用オブジェクト

    public GameObject NameText;
    public GameObject LvText;

    public GameObject LoadImage;

    // Start is called before the first frame update
    void Start()
    {
        // Sets normal time speed on entering the menu, so the scene runs even if timeScale was
        // changed before it loaded.
        Time.timeScale = 1;
        
        // Expects the playerData key to have been saved already; its charName and level fill the
        // two labels.
        PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");

        NameText.GetComponent<Text>().text = playerData.charName;
        LvText.GetComponent<Text>().text = "Lv." + playerData.level;

        // A missing noAdFlg pref counts as 0, so ads show by default; any other value skips the ad
        // lookups and leaves adfuri and adInst unset.
        int noAdFlg = PlayerPrefs.GetInt("noAdFlg", 0);
        if (noAdFlg == 0)
        {
            adfuri = GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>();
            adInst = GameObject.Find("AdInst");
            adfuri.showIntersAd(adInst, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// ホームボタン押下時のイベント
    /// </summary>
    public void PushHomeButton()
    {
        SoundManager.Instance.PlayButton2SE();
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        Time.timeScale = 1;
        SceneManager.LoadScene("HomeScene");
    }

    /// <summary>
    /// ガチャボタン押下時のイベント
    /// </summary>
    public void PushGachaButton()
    {
        SoundManager.Instance.PlayButton2SE();
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        Time.timeScale = 1;
        SceneManager.LoadScene("GachaScene");
    }

    /// <summary>
    /// チーム編集ボタン押下時のイベント
    /// </summary>
    public void PushTeamEditButton()
    {
        SoundManager.Instance.PlayButton2SE();
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        Time.timeScale = 1;
        SceneManager.LoadScene("TeamEditScene");
    }

    /// <summary>
    /// 戦闘ボタン押下時のイベント
    /// </summary>
    public void PushBattleButton()
    {
        // Unlike the home, gacha and team edit handlers, this one and the settings handler do not
        // set timeScale before loading.
        SoundManager.Instance.PlayButton2SE();
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("BattleSelectScene");
    }

    /// <summary>
    /// 設定ボタン押下時のイベント
    /// </summary>
    public void PushSettingButton()
    {
        SoundManager.Instance.PlayButton2SE();
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("SettingsScene");
    }
}
