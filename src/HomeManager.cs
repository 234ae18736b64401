/*
 * Drives the home screen: it shows the saved player stats and coin count, and plays a short random
 * outing scene when the explore button is pressed. PushTankenButton picks a random owned
 * character, spawns it and starts the TankenPlayer coroutine. That coroutine rolls one of seven
 * events, some of which add coins in PlayerPrefs, raise saved HP through ES2, or show a TV that
 * offers a video reward through TapAdReward. The isMove flag blocks a new outing until the current
 * coroutine clears it, and IsTapAdReward allows one ad tap per outing. The remaining buttons load
 * other scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Analytics;

public class HomeManager : MonoBehaviour
{
    public Text LevelText;
    public Text HpText;
    public Text AtkText;
    public Text DefText;
    public Text DelayText;
    public Text SpeedText;
    public Text AtkRangeText;
    public Text RecoveryPointText;

    /// <summary>
    /// Set when an outing starts and cleared at the end of every TankenPlayer branch, so
    /// PushTankenButton ignores presses while a character is on screen.
    /// </summary>
    bool isMove = false;

    public GameObject player;
    public GameObject taru;
    public GameObject niku;
    public GameObject enemy;
    public GameObject coinPrefab;
    public GameObject coinPos;
    public GameObject hpUpText;

    public GameObject bomb;

    public GameObject tv;

    public GameObject tap;

    public GameObject tipsBorad;

    public ParticleSystem bombParticle;
    public GameObject CoinNum;
    public GameObject spriteParent;

    public GameObject homePosition;
    public GameObject charPosition;

    /// <summary>
    /// The character spawned by PushTankenButton and animated, then destroyed, by TankenPlayer;
    /// both methods share this field.
    /// </summary>
    GameObject homePlayer;
    GameObject homeTaru;
    /// <summary>
    /// Filled only by the fleeing event in TankenPlayer, which spawns three copies of the same
    /// enemy in a column.
    /// </summary>
    GameObject homeEnemy1;
    GameObject homeEnemy2;
    GameObject homeEnemy3;

    public GameObject TutrialImage;
    public GameObject TutrialImage2;
    public Text TapText;

    /// <summary>
    /// Set by the first TapAdReward call and reset only when a new TankenPlayer run starts, so at
    /// most one ad request is made per outing.
    /// </summary>
    bool IsTapAdReward = false;

    /// <summary>
    /// Fills the stat panel from the ES2 "playerData" entry and the coin label from PlayerPrefs,
    /// then picks between the tutorial hint and the blinking tap prompt.
    /// </summary>
    void Start()
    {
        SoundManager.Instance.PlayHomeBGM();
        //Playerパラメータ読込
        PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");
        LevelText.text = playerData.level.ToString();
        HpText.text = playerData.life.ToString();
        AtkText.text = playerData.atk.ToString();
        DefText.text = playerData.def.ToString();
        // Delay, attack range and recovery point are multiplied by ten before display, so the
        // panel shows ten times the stored value.
        DelayText.text = (playerData.delay * 10).ToString();
        SpeedText.text = playerData.speed.ToString();
        AtkRangeText.text = (playerData.atkRange * 10).ToString();
        RecoveryPointText.text = (playerData.recoveryPoint * 10).ToString();

        //コイン
        int coin = PlayerPrefs.GetInt("coin", 100);
        // A missing "coin" key reads as 100; every other coin read in this class uses the same
        // default, so the starting balance stays consistent.
        CoinNum.GetComponent<Text>().text = coin.ToString();

        //システムデータ
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        // Players who have not cleared tutorial step 2 see the tutorial images, and the message
        // area scales up to full size over one second.
        if (systemData.clearTutorialNo < 2)
        {
            TutrialImage.SetActive(true);
            TutrialImage2.SetActive(true);
            GameObject MessageArea = GameObject.Find("MessageArea");
            MessageArea.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 1.0f);
        }else
        {
            TapText.gameObject.SetActive(true);
            // Fades the prompt to transparent over 1.5 seconds and back, looping without end (-1
            // loops, yoyo).
            TapText.DOFade(0f, 1.5f).SetEase(Ease.InCubic).SetLoops(-1, LoopType.Yoyo);
        }
    }


    void Update()
    {
        // Escape is also what the Android back button reports in Unity, so either one returns to
        // the title scene.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("TitleScene");
        }
    }

    /// <summary>
    /// Runs one outing: walk in, roll a random event, play it, then remove the character, clear
    /// isMove and show the tap prompt again. It relies on PushTankenButton having created
    /// homePlayer first. All waits use scaled time, so while TapAdReward has Time.timeScale at 0
    /// this routine stalls.
    /// </summary>
    IEnumerator TankenPlayer()
    {
        // Re-enables TapAdReward for this outing; the TV event is the only branch that offers
        // something to tap.
        IsTapAdReward = false;

        yield return new WaitForSeconds(0.5f);  //0.5秒待つ

        //探検
        Vector3 pos = homePlayer.transform.position;       
        // The entrance takes 0.5 s delay, 2 units down over 1 s, then 5 units left over 2.5 s. The
        // waits (0.5 + 1.5 + 3.0 + 0.2 = 5.2 s) outlast the tweens, so each tween has ended before
        // the next one reads the position.
        homePlayer.transform.DOLocalMove(new Vector3(pos.x, pos.y - 2, pos.z), 1.0f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.5f);  //1.5秒待つ

        Animator animator = homePlayer.GetComponent<Animator>();
        animator.SetBool("WorkUp", false);
        animator.SetBool("WorkRight", false);
        animator.SetBool("WorkLeft", true);
        animator.SetBool("WorkDown", false);

        pos = homePlayer.transform.position;
        homePlayer.transform.DOLocalMove(new Vector3(pos.x - 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(3.0f);  //3.0秒待つ

        yield return new WaitForSeconds(0.2f);  //0.2秒待つ

        // An integer roll from 0 to 49. The else-if thresholds below split it into seven events,
        // and the last branch catches 40 to 49.
        int pattern = UnityEngine.Random.Range(0, 50);
        if (pattern < 5)    //0~4（10％）   //逃げる
        {
            // The integer form of Random.Range excludes the upper bound, so enemyNo is 1 to 9 and
            // one controller name is used for all three enemies.
            int enemyNo = UnityEngine.Random.Range(1, 10);
            string animatorName = "Enemy" + enemyNo.ToString();

            pos = homePlayer.transform.position;
            // The enemies start one unit left of the player, at rows y+1, y and y-1, and face
            // right so they chase the same way the player runs.
            homeEnemy1 = Instantiate(enemy, new Vector3(pos.x - 1, pos.y + 1, 0), Quaternion.identity);
            homeEnemy1.transform.SetParent(spriteParent.transform, false);
            Animator animator1 = homeEnemy1.GetComponent<Animator>();
            animator1.runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + animatorName)) as RuntimeAnimatorController;
            animator1.SetBool("WorkUp", false);
            animator1.SetBool("WorkRight", true);
            animator1.SetBool("WorkLeft", false);
            animator1.SetBool("WorkDown", false);


            homeEnemy2 = Instantiate(enemy, new Vector3(pos.x - 1, pos.y, 0), Quaternion.identity);
            homeEnemy2.transform.SetParent(spriteParent.transform, false);
            Animator animator2 = homeEnemy2.GetComponent<Animator>();
            animator2.runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + animatorName)) as RuntimeAnimatorController;
            animator2.SetBool("WorkUp", false);
            animator2.SetBool("WorkRight", true);
            animator2.SetBool("WorkLeft", false);
            animator2.SetBool("WorkDown", false);


            homeEnemy3 = Instantiate(enemy, new Vector3(pos.x - 1, pos.y - 1, 0), Quaternion.identity);
            homeEnemy3.transform.SetParent(spriteParent.transform, false);
            Animator animator3 = homeEnemy3.GetComponent<Animator>();
            animator3.runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + animatorName)) as RuntimeAnimatorController;
            animator3.SetBool("WorkUp", false);
            animator3.SetBool("WorkRight", true);
            animator3.SetBool("WorkLeft", false);
            animator3.SetBool("WorkDown", false);

         

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            // The player runs 5 units right in 1.5 s while the enemies go 10 units in 5 s, so the
            // player pulls ahead before turning up and leaving.
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 1.5f).SetEase(Ease.Linear);
            homeEnemy1.transform.DOLocalMove(new Vector3(pos.x + 10, homeEnemy1.transform.position.y, pos.z), 5.0f).SetEase(Ease.Linear);
            homeEnemy2.transform.DOLocalMove(new Vector3(pos.x + 10, homeEnemy2.transform.position.y, pos.z), 5.0f).SetEase(Ease.Linear);
            homeEnemy3.transform.DOLocalMove(new Vector3(pos.x + 10, homeEnemy3.transform.position.y, pos.z), 5.0f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.5f);  //0.5秒待つ
            //声
            SoundManager.Instance.PlayNigeruSE();
            yield return new WaitForSeconds(1f);  //1.0秒待つ

            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 0.8f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1f);  //1.0秒待つ

            Destroy(homePlayer);

            // The enemies are destroyed 5.5 s after their 5 s tween starts (0.5 + 1 + 1 + 3), so
            // they finish crossing before they vanish.
            yield return new WaitForSeconds(3f);  //3.0秒待つ
            Destroy(homeEnemy1);
            Destroy(homeEnemy2);
            Destroy(homeEnemy3);

            isMove = false;
        }
        else if (pattern < 10)  //5~9（10％）   //骨を拾う
        {
            // The branches from here on share one approach: 5 units right over 2.5 s, a turn to
            // face down, the event, then 2 units up and destruction of the character.
            pos = homePlayer.transform.position;

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(2.5f);  //2.5秒待つ

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);
            yield return new WaitForSeconds(0.8f);  //0.8秒待つ

            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 1.0f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.2f);  //1.2秒待つ

            Destroy(homePlayer);
            isMove = false;
        }
        else if (pattern < 15)  //10~14（10％）   //爆弾
        {
            pos = homePlayer.transform.position;

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(2.5f);  //2.5秒待つ

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);
            yield return new WaitForSeconds(0.4f);  //0.4秒待つ

            pos = homePlayer.transform.position;
            // The bomb spawns one unit below the character under spriteParent. It explodes after 1
            // s, when the sound and the scene's shared particle system start.
            GameObject bombObj = Instantiate(bomb, new Vector3(pos.x, pos.y - 1, 0), Quaternion.identity);
            bombObj.transform.SetParent(spriteParent.transform, false);
            yield return new WaitForSeconds(1f);  //1.0秒待つ

            SoundManager.Instance.PlayBakuhatuSE();
            bombParticle.Play();
            Destroy(bombObj);

            yield return new WaitForSeconds(0.5f);  //0.5秒待つ

            // Tints the character mid-grey to show the blast hit it. The character is destroyed
            // without being restored, so the grey never carries over.
            homePlayer.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

            yield return new WaitForSeconds(0.7f);  //0.7秒待つ

            // The particles run for 1.2 s in total (0.5 + 0.7) before they are stopped. The system
            // belongs to the scene, so it is reused, not destroyed.
            bombParticle.Stop();

            yield return new WaitForSeconds(1f);  //1.0秒待つ

            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 1.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.7f);  //1.7秒待つ

            Destroy(homePlayer);

            isMove = false;
        }
        else if (pattern < 18)  //15~17（6%）   //肉
        {
            pos = homePlayer.transform.position;

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(2.5f);  //2.5秒待つ

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);
            yield return new WaitForSeconds(0.4f);  //0.4秒待つ

            pos = homePlayer.transform.position;
            GameObject nikuObj = Instantiate(niku, new Vector3(pos.x, pos.y - 1, 0), Quaternion.identity);
            nikuObj.transform.SetParent(spriteParent.transform, false);
            yield return new WaitForSeconds(0.6f);  //0.6秒待つ
            SoundManager.Instance.PlayNikuTaberuSE();

            // The meat flies to charPosition, shrinks to zero over 0.4 s and is destroyed once the
            // shrink has had time to finish.
            nikuObj.transform.DOMove(charPosition.transform.position, 0.6f);

            yield return new WaitForSeconds(0.6f);  //0.6秒待つ

            nikuObj.transform.DOScale(Vector3.zero, 0.4f);

            yield return new WaitForSeconds(0.4f);

            Destroy(nikuObj);


            //Hpアップ
            GameObject hpUpTextObj = Instantiate(hpUpText, new Vector3(charPosition.transform.position.x, charPosition.transform.position.y - 1, 0), Quaternion.identity);
            GameObject canvas = GameObject.Find("Canvas");
            GameObject viewAreaPanel = null;
            foreach (Transform n in canvas.transform)
            {
                if (n.gameObject.name == "ViewAreaPanel")
                {
                    viewAreaPanel = n.gameObject;
                }
            }
            hpUpTextObj.transform.SetParent(viewAreaPanel.transform, false);
            // Set again after SetParent because parenting with worldPositionStays false would
            // treat the spawn coordinates as local to the panel.
            hpUpTextObj.transform.position = new Vector3(charPosition.transform.position.x, charPosition.transform.position.y - 1, 0);
            SoundManager.Instance.PlayHpUpSE();
            hpUpTextObj.transform.DOMoveY(charPosition.transform.position.y - 0.7f, 0.4f);
            hpUpTextObj.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.2f);
            yield return new WaitForSeconds(0.2f);  //0.2秒待つ

            hpUpTextObj.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
            yield return new WaitForSeconds(0.4f);  //0.4秒待つ

            hpUpTextObj.GetComponent<Text>().DOFade(0f, 0.3f);

            yield return new WaitForSeconds(0.3f);  //0.3秒待つ
            Destroy(hpUpTextObj);

            //パラメータ変更
            PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");
            playerData.life = playerData.life + 5;
            HpText.text = playerData.life.ToString();

            HpText.gameObject.transform.DOScale(new Vector3(2.0f, 2.0f, 2.0f), 0.2f);
            yield return new WaitForSeconds(0.2f);  //0.2秒待つ

            HpText.gameObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
            yield return new WaitForSeconds(0.2f);  //0.2秒待つ

            // The save comes after the label pulse, so if the scene is left during that 0.4 s the
            // label showed the new HP but storage keeps the old value.
            ES2.Save<PlayerParamModel>(playerData, "playerData");

            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 1.0f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.2f);  //1.2秒待つ

            Destroy(homePlayer);

            isMove = false;
        }
        else if (pattern < 22)  //18~21（8%）   //たる
        {
            pos = homePlayer.transform.position;

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(2.5f);  //2.5秒待つ

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);
            yield return new WaitForSeconds(0.4f);  //0.4秒待つ

            pos = homePlayer.transform.position;
            GameObject taruObj = Instantiate(taru, new Vector3(pos.x, pos.y - 1, 0), Quaternion.identity);
            taruObj.transform.SetParent(spriteParent.transform, false);

            yield return new WaitForSeconds(0.3f);  //0.3秒待つ

            // Gives 1 to 19 coins, since the upper bound is excluded; at 0.2 s per coin the loop
            // runs from 0.2 to 3.8 s.
            int getCoinNum = UnityEngine.Random.Range(1, 20);
            List<GameObject> coins = new List<GameObject>();
            for (int i = 0; i < getCoinNum; i++)
            {
                GameObject obj = Instantiate(coinPrefab, taruObj.transform.position, Quaternion.identity);
                obj.transform.SetParent(coinPos.transform, false);
                obj.transform.position = taruObj.transform.position;
                obj.transform.DOMove(coinPos.transform.position, 0.6f);

                //コイン表示
                int coin = PlayerPrefs.GetInt("coin", 100);
                CoinNum.GetComponent<Text>().text = (coin + 1).ToString();

                //コインゲット
                PlayerPrefs.SetInt("coin", coin + 1);

                SoundManager.Instance.PlayCoinSE();
                yield return new WaitForSeconds(0.2f);  //0.2秒待つ

                // The flying coins are kept and destroyed together only after the character
                // leaves, so they stay visible at coinPos until then.
                coins.Add(obj);

            }
            yield return new WaitForSeconds(0.5f);  //0.5秒待つ
            Destroy(taruObj);

            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 1.0f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(1.2f);  //1.2秒待つ

            Destroy(homePlayer);

            foreach (GameObject n in coins)
            {
                Destroy(n);
            }
            isMove = false;
        }
        else if(pattern < 40)    //22~39（36%）   //Tips
        {
            pos = homePlayer.transform.position;

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(2.5f);  //2.5秒待つ

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);

            yield return new WaitForSeconds(0.4f);

            pos = homePlayer.transform.position;
            // The tip board is placed under the same ViewAreaPanel found by name, then moved to
            // 1.7 units below the character in world space.
            GameObject tipsObj = Instantiate(tipsBorad, new Vector3(pos.x, pos.y - 5, 0), Quaternion.identity);
            GameObject canvas = GameObject.Find("Canvas");
            GameObject viewAreaPanel = null;
            foreach (Transform n in canvas.transform)
            {
                if (n.gameObject.name == "ViewAreaPanel")
                {
                    viewAreaPanel = n.gameObject;
                }
            }
            tipsObj.transform.SetParent(viewAreaPanel.transform, false);
            tipsObj.transform.position = new Vector3(pos.x, pos.y - 1.7f, 0);
            

            // Draws 0 to 10, one value for each of the eleven tip texts below, so every tip can
            // appear.
            int tipsPattern = UnityEngine.Random.Range(0, 11);
            if(tipsPattern == 0)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nフレバトユニットを設定して、お友達とフレバトしよう！";
            }
            else if (tipsPattern == 1)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nストーリーバトルで兵士が倒されるとカードの人数が減っていくよ。カードを引いて兵士を補充しよう！";
            }
            else if (tipsPattern == 2)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nフレバトや訓練バトルでは兵士が倒されてもカードから人数が減らないよ。";
            }
            else if (tipsPattern == 3)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nストーリーが進めなくなったらフレバトや訓練バトルでレベルあげ＆コインを稼いでカードデルで兵士を補充しよう！";
            }
            else if (tipsPattern == 4)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nカードデルでゲットしたキャラクターを自慢しよう！";
            }
            else if (tipsPattern == 5)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\n同じカードが出たら自動で合体するぞ！合体したカードは更に強くなるよ！";
            }
            else if (tipsPattern == 6)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nホーム画面ではときどきコインやお肉がゲットできるぞ！";
            }
            else if (tipsPattern == 7)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nMAXカード枚数をオーバーしたら兵士を解雇するか、ショップでカード枚数を増やそう！";
            }
            else if (tipsPattern == 8)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nカードには相性があるぞ！歩兵は魔法使いに強い。魔法使いは巨人に強い。巨人は歩兵に強い。";
            }
            else if (tipsPattern == 9)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nストーリーバトルで負けてしまっても、動画をみると兵士が復活するよ！";
            }
            else if (tipsPattern == 10)
            {
                tipsObj.GetComponentInChildren<Text>().text = " Tips\nチームスキルは大事！「メニュー」→「チームスキル」で組み合わせを確認しよう！";
            }
            


            yield return new WaitForSeconds(5f);  //5.0秒待つ
            // Destroy only takes effect at the end of the frame, so tipsObj's position is still
            // readable on the next lines and the coin starts where the board was.
            Destroy(tipsObj);
            //コイン生成
            GameObject coinObj = Instantiate(coinPrefab, tipsObj.transform.position, Quaternion.identity);
            coinObj.transform.SetParent(coinPos.transform, false);
            coinObj.transform.position = tipsObj.transform.position;
            coinObj.transform.DOMove(coinPos.transform.position, 0.6f);

            //コイン表示
            int coin = PlayerPrefs.GetInt("coin", 100);
            CoinNum.GetComponent<Text>().text = (coin + 1).ToString();

            //コインゲット
            PlayerPrefs.SetInt("coin", coin + 1);

            SoundManager.Instance.PlayCoinSE();
            yield return new WaitForSeconds(0.6f);

            Destroy(coinObj);


            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 1.0f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.2f);  //1.2秒待つ

            Destroy(homePlayer);

            isMove = false;
        }
        else  //40~49（20%）  //Tvモニター
        {
            pos = homePlayer.transform.position;

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", true);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMove(new Vector3(pos.x + 5, pos.y, pos.z), 2.5f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(2.5f);  //2.5秒待つ

            animator.SetBool("WorkUp", false);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", true);

            yield return new WaitForSeconds(0.4f);

            pos = homePlayer.transform.position;




            // Draws 0 to 2 and picks a reward of 50, 300 or 500 coins with the matching TV sprite.
            // Every branch overwrites the default of 1, and the amount goes into AdRewardManager's
            // static getCoinNum for the reward handler to read.
            int cointPattern = UnityEngine.Random.Range(0, 3);
            AdRewardManager.getCoinNum = 1;
            if (cointPattern == 0)
            {
                AdRewardManager.getCoinNum = 50;
                tv.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Monitarou50Tv");
            }
            else if (cointPattern == 1)
            {
                AdRewardManager.getCoinNum = 300;
                tv.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Monitarou300Tv");
            }
            else
            {
                AdRewardManager.getCoinNum = 500;
                tv.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Monitarou500Tv");
            }

            // The TV stays visible for about 4.7 s (3 + 0.5 + 1.2 of scaled time), the window in
            // which TapAdReward can be used; a started video stretches it because it sets the time
            // scale to 0.
            tv.SetActive(true);

            yield return new WaitForSeconds(3f);
            yield return new WaitForSeconds(0.5f);

            animator.SetBool("WorkUp", true);
            animator.SetBool("WorkRight", false);
            animator.SetBool("WorkLeft", false);
            animator.SetBool("WorkDown", false);
            homePlayer.transform.DOLocalMoveY(pos.y + 2, 1.0f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.2f);  //1.2秒待つ

            tv.SetActive(false);

            Destroy(homePlayer);

            isMove = false;
        }
        // Runs after whichever branch ran, bringing the prompt back after PushTankenButton hid it.
        TapText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts an outing unless one is running. It loads the owned-character list from ES2, picks
    /// one entry at random and spawns it at homePosition with that entry's animator controller. The
    /// integer Random.Range excludes Count, so any index is valid, but the list must hold at least
    /// one character.
    /// </summary>
    public void PushTankenButton()
    {
        if (isMove)
        {
            return;
        }
        Analytics.CustomEvent("ホーム画面探索");
        SoundManager.Instance.PlayButton2SE();
        TapText.gameObject.SetActive(false);
        // Set before the coroutine starts so a second tap in the same frame is already ignored.
        isMove = true;

        GetPlayerList getPlayerList = ES2.Load<GetPlayerList>("getPlayerList");
        int pattern = UnityEngine.Random.Range(0, getPlayerList.getPlayerList.Count);
        PlayerParamModel data = getPlayerList.getPlayerList[pattern];

        // With worldPositionStays false, the world coordinates of homePosition become local
        // coordinates under spriteParent.
        homePlayer = Instantiate(player, new Vector3(homePosition.transform.position.x, homePosition.transform.position.y, 0), Quaternion.identity);       
        homePlayer.transform.SetParent(spriteParent.transform, false);
        // The controller is loaded from Resources by the name stored on the character entry and
        // instantiated, so this spawn gets its own copy.
        homePlayer.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + data.animator)) as RuntimeAnimatorController;

        SoundManager.Instance.PlayButton2SE();

        StartCoroutine(TankenPlayer());


    }

    public void PushBattleButton()
    {
        SceneManager.LoadScene("BattleScene");
    }

    public void GachaButton()
    {
        SceneManager.LoadScene("GachaScene");
    }

    public void TeamEditButton()
    {
        SceneManager.LoadScene("TeamEditScene");
    }

    /// <summary>
    /// Handles a tap on the TV during the reward event. The flag is set before the network check,
    /// so an offline tap still uses up this outing's one attempt.
    /// </summary>
    public void TapAdReward()
    {
        if (IsTapAdReward)
        {
            return;
        }
        SoundManager.Instance.PlayButtonSE();
        IsTapAdReward = true;
        if (CommonUtils.CheckNetWork())
        {
            Analytics.CustomEvent("動画リワード コイン");

            GameObject adfurikunUtility = GameObject.Find("AdfurikunMovieRewardUtility");
            AdfurikunMovieRewardUtility adfurikunUt = adfurikunUtility.GetComponent<AdfurikunMovieRewardUtility>();
            // Looks up the scene object by name and asks it to play the reward video; that object
            // must exist in the scene or Find returns null.
            adfurikunUt.playMovieReward();

            tap.SetActive(false);
            // A time scale of 0 freezes the scaled WaitForSeconds in TankenPlayer and the default
            // DOTween tweens, so the outing holds still while the video plays and the BGM is
            // paused.
            Time.timeScale = 0f;
            SoundManager.Instance.PauseBGM();
        }
    }

    /// <summary>
    /// Toggles the object's SpriteRenderer on and off until the object is destroyed. intervalTime
    /// starts at 0.4, so the first pass toggles at once. Each pass waits 0.05 s, so a toggle
    /// happens about every 0.4 s.
    /// </summary>
    IEnumerator tapObjBlink(GameObject obj)
    {
        float sumTime = 0f;
        float intervalTime = 0.4f;

        while (true)
        {
            sumTime += Time.deltaTime;
            intervalTime += Time.deltaTime;
            if (intervalTime >= 0.4f)
            {
                intervalTime = 0f;
                obj.GetComponent<SpriteRenderer>().enabled = !obj.GetComponent<SpriteRenderer>().enabled;
            }

            
            yield return new WaitForSeconds(0.05f);
            // A destroyed Unity object compares as false, which is what ends the loop.
            if (!obj)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Pays out 100 coins, one every 0.05 s, each flying from (0, -2) to coinPos and adding one to
    /// the saved balance. It takes about 5 s plus a 0.5 s pause before all coins are removed. It
    /// looks up the spawned character by its clone name, so it needs a character on screen when it
    /// starts.
    /// </summary>
    IEnumerator GetCoin()
    {
        GameObject tvObj = GameObject.Find("TV");
        GameObject homePlayer = GameObject.Find("HomePlayer(Clone)");
        Vector3 pos = homePlayer.transform.position;

        List<GameObject> coins = new List<GameObject>();
        for (int i = 0; i < 100; i++)
        {
            // Spawns off-screen, then is moved to (0, -2) after parenting, because SetParent with
            // worldPositionStays false would have treated the spawn point as local.
            GameObject obj = Instantiate(coinPrefab,new Vector3(0,-100,0), Quaternion.identity);
            obj.transform.SetParent(coinPos.transform, false);
            obj.transform.position = new Vector3(0,-2,0);
            obj.transform.DOMove(coinPos.transform.position, 0.6f);
            yield return new WaitForSeconds(0.05f);  //0.05秒待つ
            //コイン表示
            int coin = PlayerPrefs.GetInt("coin", 100);
            CoinNum.GetComponent<Text>().text = (coin + 1).ToString();

            //コインゲット
            PlayerPrefs.SetInt("coin", coin + 1);

            coins.Add(obj);

        }
        yield return new WaitForSeconds(0.5f);  //0.5秒待つ

        foreach (GameObject n in coins)
        {
            Destroy(n);
        }
    }
}
