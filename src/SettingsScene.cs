/*
 * Drives the settings screen, where each public Push method is a button handler that plays a click
 * sound and then opens a dialog, loads another scene or edits saved data. Persistent state sits in
 * two stores that the handlers read and write directly: ES2 keys such as "playerData" and
 * "SystemData", and PlayerPrefs keys such as "coin" and "DevMode". Before a scene change, the
 * LoadImage overlay is moved to the center so it covers the screen while the next scene loads. The
 * reset handler clears both stores, writes a fresh default SystemData and returns to the title
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SettingsScene : MonoBehaviour
{
    public GameObject AllResetDialog; // データ消去の確認ダイアログ
    public GameObject NameText;       // 名前テキスト
    public GameObject LvText;         // レベルテキスト

    public GameObject PlayerDataDialog;
    public GameObject AlertText; // アラートテキスト
    // ロード中表示
    public GameObject LoadImage;

    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlayHomeBGM();
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp fires once, on release, so holding Escape does not call LoadScene every frame.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScene");
        }
    }

    public void PushCancelButton()   // キャンセルボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        AllResetDialog.SetActive(false);
    }

    public void PushUserNameButton() // ユーザー名ボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        PlayerDataDialog.SetActive(true);

        // The dialog is activated first because GameObject.Find only returns active objects, and
        // the two input fields are found by name inside it; they are then prefilled with the
        // stored name and comment.
        var playerData = ES2.Load<PlayerParamModel>("playerData");

        var charNameInputField = GameObject.Find("NameInputField");
        charNameInputField.GetComponent<InputField>().text = playerData.charName;
        var commentInputField = GameObject.Find("CommentInputField");
        commentInputField.GetComponent<InputField>().text = playerData.comment;
    }

    public void PushUserNameDoneButton() // ユーザー名決定ボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        // Reads the Text objects that display the typed value, found by name, so the dialog must
        // still be open when this runs.
        GameObject charNameInputFieldText = GameObject.Find("NameInputFieldText");
        GameObject commentInputFieldText = GameObject.Find("CommentInputFieldText");
        string charNameMsg = charNameInputFieldText.GetComponent<Text>().text;
        string commentMsg = commentInputFieldText.GetComponent<Text>().text;

        // If either field is empty, the alert is shown, and saved data and the open dialog are
        // left as they are.
        if (charNameMsg == string.Empty || commentMsg == string.Empty)
        {
            AlertText.SetActive(true);
            return;
        }

        // The record is reloaded so its other fields keep their saved values; only the two edited
        // strings change, and only the name is shown back on NameText.
        var playerData = ES2.Load<PlayerParamModel>("playerData");
        playerData.charName = charNameInputFieldText.GetComponent<Text>().text;
        playerData.comment = commentInputFieldText.GetComponent<Text>().text;

        NameText.GetComponent<Text>().text = playerData.charName;
        ES2.Save(playerData, "playerData");
        PlayerDataDialog.SetActive(false);

        // The online save is started only after the local ES2 save and the dialog close.
        new NCMBService().VSPlayerSave();
    }

    public void PushZukanButton() // ずかんボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("ZukanScene");
    }

    public void PushTeamSkillButton() // チームスキルボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("TeamSkillScene");
    }

    public void PushCollaboButton() // コラボボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("CollaborationScene");
    }

    public void PushResetButton() // データリセットのボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();

        // 止まってたら動かす
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }

        // セーブデータ削除
        ES2.Delete("playerData");              // プレーヤーデータ削除
        ES2.Delete("getPlayerList");           // プレーヤーのカリスト削除
        ES2.Delete("selectedPlayerList");      // プレーヤーの選択したカリスト削除
        ES2.Delete("NCMBPlayerDataObjId");
        ES2.Delete("NCMBTeamDataObjIdList");
        ES2.Delete("GetCharNo");               // GetCharNo削除
        ES2.Delete("getSkillList");            // スキルリスト削除
        // DeleteAll also removes coin, noAdFlg and DevMode, so afterwards each reader gets the
        // default it passes to GetInt.
        PlayerPrefs.DeleteAll(); // PlayerPrefsのデータ全部消すやつ。

        // SystemData is rewritten with start values instead of deleted; fields not set here, such
        // as maxCardNum, get whatever the SystemModel constructor gives.
        var systemModel = new SystemModel
        {
            clearEasyStory = "0", // 各ストーリーのクリアステータスの初期値
            clearNomalStory = "0",
            clearHardStory = "0",
            clearStory = "0", // ストーリー全体クリアのステータスの初期値
            gachaLevel = "3", // ガチャのレベルの初期値
            clearTutorialNo = 0, // チュトリアルのクリアステータスの初期値
            teamCardSlot4 = false, // チームスロットの初期値
            teamCardSlot5 = false,
            lastFreeCardDelDate = string.Empty,
        };
        ES2.Save(systemModel, "SystemData");   // システムデータ初期化

        AllResetDialog.SetActive(false);
        SceneManager.LoadScene("TitleScene");
    }

    /// <summary>
    /// These slot handlers and the two below write saved state directly, without spending coins as
    /// the shop's purchase path does.
    /// </summary>
    public void PushSlot4() // スロット４を開放する
    {
        SoundManager.Instance.PlayButtonSE();
        var systemModel = ES2.Load<SystemModel>("SystemData");
        systemModel.teamCardSlot4 = true;
        ES2.Save(systemModel, "SystemData");
    }

    public void PushSlot5() // スロット４と５を開放する
    {
        SoundManager.Instance.PlayButtonSE();
        var systemModel = ES2.Load<SystemModel>("SystemData");
        // Slot 4 is set as well, matching the shop, where slot 5 can only be bought once slot 4 is
        // owned.
        systemModel.teamCardSlot4 = true;
        systemModel.teamCardSlot5 = true;
        ES2.Save(systemModel, "SystemData");
    }

    public void PushSlotReset() // スロットの開放をリセットする
    {
        SoundManager.Instance.PlayButtonSE();
        var systemModel = ES2.Load<SystemModel>("SystemData");
        systemModel.teamCardSlot4 = false;
        systemModel.teamCardSlot5 = false;
        ES2.Save(systemModel, "SystemData");
    }

    public void PushAddCoin() // コインを1000枚追加する
    {
        SoundManager.Instance.PlayButtonSE();
        // A missing coin key reads as 100 here, so the first press gives 1100.
        var coin = PlayerPrefs.GetInt("coin", 100);
        coin += 1000;
        PlayerPrefs.SetInt("coin", coin);
    }

    public void PushAddMaxCardNum() // カードの所持枚数を10枚追加する
    {
        SoundManager.Instance.PlayButtonSE();
        var systemModel = ES2.Load<SystemModel>("SystemData");
        // Each press adds 10 with no upper bound; the shop only compares the value with 60.
        systemModel.maxCardNum = systemModel.maxCardNum + 10;
        ES2.Save(systemModel, "SystemData");
    }

    public void PushShopButton() // ショップボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("ShopScene");
    }

    public void PushHelpButton() // ヘルプボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("HelpScene");
    }

    public void PushAbountButton() // アバウトボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("AbountScene");
    }

    public void PushDevButton() // 開発モードボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        // DevMode is a 0/1 flag that each press flips; the DevText label is found by name and
        // rewritten to show the new state, which is the opposite of the value just read.
        int mode = PlayerPrefs.GetInt("DevMode", 0);

        if (mode == 0)
        {
            GameObject DevText = GameObject.Find("DevText");
            DevText.GetComponent<Text>().text = "開発モード（現在：ON）";
            PlayerPrefs.SetInt("DevMode", 1);
        }
        else
        {
            GameObject DevText = GameObject.Find("DevText");
            DevText.GetComponent<Text>().text = "開発モード（現在：OFF）";
            PlayerPrefs.SetInt("DevMode", 0);
        }
    }
}
