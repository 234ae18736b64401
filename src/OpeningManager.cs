/*
 * Runs the opening scene: the text scrolls, and the player setup dialog appears after 60 seconds.
 * Holding skip raises the time scale, and Escape jumps to the title. On confirm,
 * PushUserNameDoneButton deletes the saved progress keys and writes the starting data: coins,
 * system flags, the hero and one starter unit. It then calls VSPlayerSave on a new NCMBService and
 * loads the battle scene one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class OpeningManager : MonoBehaviour
{
    public GameObject OpeningText;
    public GameObject PlayerSettingDialog;
    public GameObject nameInputFieldText;
    public GameObject commentInputFieldText;
    public GameObject AlertText;
    public GameObject registButton;
    public GameObject LoadImage;
    public GameObject SkipText;

    void Start()
    {
        SoundManager.Instance.PlayOpeningBGM();
        // The scroll takes 60 seconds, like the wait in ViewDialog. Both run on scaled time, so
        // PushSkip's time scale of 20 shortens them to about 3 real seconds.
        OpeningText.transform.DOLocalMoveY(1400, 60).SetEase(Ease.Linear);
        StartCoroutine(ViewDialog());

        // A loop count of -1 repeats forever, fading the skip hint out and back in.
        SkipText.GetComponent<Text>().DOFade(0, 1).SetEase(Ease.InCubic).SetLoops(-1, LoopType.Yoyo);
    }
    void Update()
    {
        // Escキーが押されたら
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Skip may still be held: the title runs at normal time.
            Time.timeScale = 1;
            SceneManager.LoadScene("TitleScene");
        }
    }

    IEnumerator ViewDialog()
    {
        yield return new WaitForSeconds(60.0f);
        // Grows the dialog to full scale over one second.
        PlayerSettingDialog.transform.DOScale(new Vector2(1.0f, 1.0f), 1.0f);
    }

    public void PushUserNameDoneButton()
    {
        SoundManager.Instance.PlayButtonSE();
        string nameText = nameInputFieldText.GetComponent<Text>().text;
        string commentText = commentInputFieldText.GetComponent<Text>().text;
        // Both name and comment must be non-empty; otherwise only the alert is shown, and nothing
        // is saved.
        if (nameText == string.Empty || commentText == string.Empty)
        {
            AlertText.SetActive(true);
            return;
        }

        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        // Hiding the button stops a second press from running the setup again.
        registButton.SetActive(false);

        // Deleting these keys first makes a new start replace any earlier progress.
        ES2.Delete("playerData");
        ES2.Delete("getPlayerList");
        ES2.Delete("selectedPlayerList");
        ES2.Delete("NCMBPlayerDataObjId");
        ES2.Delete("NCMBTeamDataObjIdList");
        ES2.Delete("GetCharNo");
        ES2.Delete("getSkillList");

        PlayerPrefs.SetInt("coin", 500);

        // This empty list is overwritten further down with the starter unit's number.
        List<string> GetCharNo = new List<string>();
        ES2.Save<string>(GetCharNo, "GetCharNo");

        SystemModel systemData = new SystemModel();
        systemData.clearEasyStory = "0";
        systemData.clearNomalStory = "0";
        systemData.clearHardStory = "0";
        systemData.clearStory = "0";
        systemData.gachaLevel = "3";
        systemData.endressLv = 1;
        systemData.isAllClear = false;
        systemData.teamCardSlot4 = false;
        systemData.teamCardSlot5 = false;
        systemData.maxCardNum = 30;
        systemData.lastFreeCardDelDate = string.Empty;

        ES2.Save<SystemModel>(systemData, "SystemData");

        PlayerParamModel playerParam = new PlayerParamModel();
        playerParam.animator = "Yuusha";
        playerParam.atk = 20f;
        playerParam.atkRange = 1f;
        playerParam.bornCount = 0;
        playerParam.charType = 1;
        playerParam.def = 10f;
        playerParam.delay = 1f;
        playerParam.detail = string.Empty;
        playerParam.homing = 0f;
        playerParam.life = 1000f;
        playerParam.num = 1;
        playerParam.rare = 5;
        playerParam.recoveryPoint = 2f;
        playerParam.speed = 30f;
        playerParam.spriteName = string.Empty;
        playerParam.exp = 0;
        playerParam.level = 1;
        playerParam.knockBack = 4;
        playerParam.charName = nameText;
        playerParam.comment = commentText;
        playerParam.removeComment = string.Empty;
        playerParam.endComment = string.Empty;
        ES2.Save<PlayerParamModel>(playerParam, "playerData");

        //選択したキャラクター
        SelectedPlayerList selectedPlayerListParam = new SelectedPlayerList();
        List<PlayerParamModel> defaultUnit = new List<PlayerParamModel>();
        PlayerParamModel playerParam2 = new PlayerParamModel();
        playerParam2.animator = "Player2";
        playerParam2.charName = "見習い兵";
        playerParam2.charType = 1;
        playerParam2.detail = "テスト";
        playerParam2.rare = 1;
        playerParam2.spriteName = "char_p_f01_28";
        playerParam2.atk = 5;
        playerParam2.atkRange = 10;
        playerParam2.bornCount = 0;
        playerParam2.def = 5;
        playerParam2.delay = 19;
        playerParam2.homing = 0;
        playerParam2.life = 100;
        playerParam2.MergeCount = 0;
        playerParam2.num = 10;
        playerParam2.recoveryPoint = 1;
        playerParam2.speed = 15;
        playerParam2.uniquId = 3;
        playerParam2.comment = string.Empty;
        playerParam2.removeComment = "また会う日まで。。";
        playerParam2.endComment = "また会う日まで。。";

        defaultUnit.Add(playerParam2);

        // Both units hold the same list object, so any change made to it before the save affects
        // both.
        selectedPlayerListParam.unit1SelectedPlayerList = defaultUnit;
        selectedPlayerListParam.unit2SelectedPlayerList = defaultUnit;
        // Unit 3 starts empty, and unit 1 is selected.
        selectedPlayerListParam.unit3SelectedPlayerList = new List<PlayerParamModel>();

        selectedPlayerListParam.selectUnitNo = 1;

        ES2.Save<SelectedPlayerList>(selectedPlayerListParam, "selectedPlayerList");

        GetPlayerList getPlayerListParam = new GetPlayerList();
        getPlayerListParam.getPlayerList = defaultUnit;
        ES2.Save<GetPlayerList>(getPlayerListParam, "getPlayerList");


        List<string> defaultCharNo = new List<string>();
        defaultCharNo.Add("3");
        ES2.Save<string>(defaultCharNo, "GetCharNo");

        NCMBService ncmbService = new NCMBService();
        ncmbService.VSPlayerSave();

        MainManager.simulateUnitNo = 0;
        MainManager.StageNo = 1;

        // Invoke finds the method by its name, so the string must match loadScene exactly.
        Invoke("loadScene", 1f);

    }


    void loadScene()
    {
        SceneManager.LoadScene("BattleScene");

    }

    public void PushSkip()
    {
        // Speeds the scroll and the dialog timer until ReleaseSkip or Escape sets the time scale
        // back to 1.
        Time.timeScale = 20;
        SkipText.SetActive(false);
    }

    public void ReleaseSkip()
    {
        Time.timeScale = 1;
        SkipText.SetActive(true);
    }
}
