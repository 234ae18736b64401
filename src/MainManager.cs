/*
 * Runs one battle scene from setup to result. Awake picks the map and music from the static
 * StageNo, and Start builds both sides by instantiating unit prefabs whose stats come from saved
 * party data, leader and team skills, a stage enemy table or a friend's saved team, depending on
 * StageNo. After the start screen, PushBattleStart lets play begin; Update then recounts Player
 * and Enemy tagged objects each frame to drive the side bars and to start ShowWinText or
 * ShowLoseText once a side has none left. The result coroutines write unit counts, experience,
 * level-ups, coins and clear progress back through ES2 and PlayerPrefs, and the back button routes
 * to the next scene, in some cases through an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Full-screen panel shown under the start area, tutorial pages, pause menu and result screens;
    /// PushBattleStart and PushRestartButton hide it again.
    /// </summary>
    public GameObject PanelObject;

    /// <summary>
    /// Main player whose Player2 stats are overwritten by whichever team builder Start calls;
    /// Update reads its life for the HP text, and the win sequence reads its getExPoint as the
    /// battle's earned experience.
    /// </summary>
    public GameObject mainPlayerObject;

    public GameObject teamMemberPrefab;

    public GameObject teamBigMemberPrefab;

    public GameObject enemyMemberPrefab;

    public GameObject enemyBigMemberPrefab;

    public GameObject enemyBossMemberPrefab;

    public GameObject deadImagePrefab;

    public GameObject playerDeadImagePosition;

    public GameObject enemyDeadImagePosition;

    public GameObject joyStick;

    public GameObject MiniMapCanvas;

    public int EnemyMemberNum;

    public Transform SpritesTransform;

    /// <summary>
    /// Stays false through the start screen and camera move; BattleStart sets it true, and
    /// PushMenuButton refuses to pause until then.
    /// </summary>
    public bool isPlay = false;

    /// <summary>
    /// Set once a result is reached by win, loss or surrender; it stops Update's counting and
    /// result checks and ends the UpdatePlayerNumData loop, so each result coroutine is started
    /// once.
    /// </summary>
    public bool isGameClear = false;

    /// <summary>
    /// Order chosen with the three command buttons: 1 from PushGoCommand, 2 from PushBackCommand, 3
    /// from PushFormationCommand. Start selects 1.
    /// </summary>
    public int commandNo;

    /// <summary>
    /// Set only by ShowWinText; PushBackButton uses it to count wins toward the movie ad, to pick
    /// the next scene and to run the ending after the last stage.
    /// </summary>
    bool isWin = false;

    /// <summary>
    /// Chosen before this scene loads and read throughout: 0 runs the two-unit simulation, 1 the
    /// tutorial, 8888 the endless training level, 9999 the battle against a saved friend team, and
    /// any other value is a story stage with its own map, music and enemy table.
    /// </summary>
    public static int StageNo = 2;
    /// <summary>
    /// In the simulation, 1 puts saved unit 1 on the player side and unit 2 on the opposing side;
    /// any other value swaps them. PushBackButton sets it to 0 after the tutorial.
    /// </summary>
    public static int simulateUnitNo = 1;
    /// <summary>
    /// Index into the saved frendDataList for the friend battle; it must be within that list's
    /// range wherever the list is read.
    /// </summary>
    public static int frendNo = 1;
    /// <summary>
    /// Training level passed to the enemy table and the coin calculation; a win at the highest
    /// unlocked level raises the saved level by one.
    /// </summary>
    public static int EndressLv = 1;

    public GameObject NameText;
    public GameObject HPText;
    public GameObject HPBarImage;
    public GameObject HPBar2Image;
    public GameObject CountText;
    public GameObject TeammateText;
    public GameObject TeamSkillIcon;

    public GameObject PlayerStatusDownImage;
    public GameObject EnemyStatusDownImage;
    public GameObject EnemyStatusDownText;
    public GameObject PlayerAutoImage;

    /// <summary>
    /// Last counted Player and Enemy tag totals; they start at 0, so the first Update that sees
    /// units sets the bars without showing a death icon.
    /// </summary>
    int PlayerNum;
    /// <summary>
    /// Totals counted once in Start after all units exist, used as the denominators for the bar
    /// scale: 6 of 8 remaining gives a scale of 0.75.
    /// </summary>
    int PlayerMaxNum;
    int EnemyNum;
    int EnemyMaxNum;
    
    public GameObject PlayerArea;
    public GameObject EnemyArea;

    public GameObject PlayerReaderImage1;
    public GameObject PlayerReaderImage2;

    public GameObject EnemyReaderImage1;
    public GameObject EnemyReaderImage2;

    public Text meireiText;

    /// <summary>
    /// Main player's life right after the team builders ran, so the HP text's maximum includes
    /// skill bonuses and the DevMode factor.
    /// </summary>
    float initLife;

    public Sprite[] playerSprites;

    public Sprite[] enemySprites;

    public GameObject menuArea;
    public GameObject semiAutoArea;

    public GameObject enemyReaderDeadDialog;
    public GameObject enemyReaderDeadText;

    public GameObject playerReaderDeadDialog;
    public GameObject playerReaderDeadText;

    public GameObject winText;
    public GameObject loseText;

    public GameObject winTaijinObj;
    public GameObject winTaijinText;
    public GameObject[] winTaijinCharImages;
    public GameObject[] winTaijinFrendCharImages;
    public GameObject winTaijinPlayerName;
    public GameObject winTaijinFrendPlayerName;

    public GameObject loseTaijinText;

    public GameObject blackPanel;

    //経験値のパラメータ
    public GameObject expBaseObj;
    public GameObject bgExpObj;
    public GameObject totalExpObj;
    public GameObject expIconImage;
    public GameObject levelUpText;

    //スキル表示
    public GameObject skillNameText;

    //上昇値表示
    public GameObject UpParamsText;

    /// <summary>
    /// Saved main player record, loaded or created in Start; its level feeds leader skills, and
    /// GetExp raises it and saves it back.
    /// </summary>
    PlayerParamModel playerData;
    /// <summary>
    /// Copy of playerData taken in ShowWinText before experience is added, so ShowParamUps can
    /// print each old value beside the new one.
    /// </summary>
    PlayerParamModel defaultPlayerData;

    //プレイモード
    public int playMode = 0;

    //コイン
    public GameObject coinGetArea;

    public GameObject coinGetText;

    public GameObject[] maps;

    public GameObject[] playerObjs;
    public GameObject[] enemyObjs;

    public GameObject GachaKaihouText;

    public GameObject StartArea;
    public GameObject StoryText;
    public GameObject SkillText;
    public GameObject SkillDetailText;

    public GameObject StageClearArea;
    public GameObject StartAreaBackButton;

    public GameObject MenuDialog;

    // チュートリアルボタン
    public GameObject tutrialCanvas;
    public GameObject buttonDetail0;
    public GameObject buttonDetail1;
    public GameObject buttonDetail2;
    public GameObject buttonDetail3;
    public GameObject buttonDetail4;
    public GameObject buttonDetail5;

    /// <summary>
    /// True while the pause menu is open; PushPlaySpeed does nothing then, so the speed button
    /// cannot set a nonzero scale and resume the game behind the menu.
    /// </summary>
    bool isStop = false;

    /// <summary>
    /// Stage numbers per battlefield; Awake activates maps[0] to maps[5] for these six tables in
    /// this order, and a stage in none of them uses maps[0].
    /// </summary>
    int[] sougenMapTargets = {
        1,
        2,
        3,
        6,
        15,
        18,
        19,
        22
    };
    int[] sabakuMapTargets = {
        7, 
        8, 
        9
    };
    int[] koriTargets = {
        4, 
        5
    };
    int[] numaMapTargets = {
        10, 
        11, 
        12, 
        13, 
        14
    };
    int[] hokoraMapTargets = {
        16, 
        17
    };
    int[] bossShiroMapTargets = {
        20,
        21
    };

    /// <summary>
    /// Index 0 is shown in manual mode and index 1 in auto mode.
    /// </summary>
    public Sprite[] IconAuto;
    /// <summary>
    /// Index 0 is shown at normal speed and index 1 at double speed.
    /// </summary>
    public Sprite[] IconBaisoku;
    private GameObject AutoButton;
    private GameObject PlaySpeedButton;
    public GameObject IconTotsugeki;
    public GameObject IconTaikyaku;
    public GameObject IconJinkei;
    /// <summary>
    /// Positions of the three command icons read in Start; the command handlers move the unselected
    /// icons to a height derived from these values.
    /// </summary>
    public Vector3 IconTotsugekiStartPos;
    public Vector3 IconTaikyakuStartPos;
    public Vector3 IconJinkeiStartPos;

    public GameObject LoadImage;

    /// <summary>
    /// Read from PlayerPrefs in Awake; when 1, the story builder multiplies the main player's life
    /// and attack by 100.
    /// </summary>
    int DevMode;

    public GameObject MovieInstBoard;

    /// <summary>
    /// Running bar-scale tweens; Update kills the previous one before starting the next so two
    /// tweens never drive the same bar, and a non-null tween also marks that a death icon is due.
    /// </summary>
    Tweener playerBar;
    Tweener enemyBar;

    /// <summary>
    /// Time scale in effect when the pause menu opened, 1 or 2, restored by PushRestartButton.
    /// </summary>
    float TimeScale = 1;

    bool menuOpenFlag = true;

    public SelectedPlayerList backupSelectedPlayerList;
    public GetPlayerList backupGetPlayerList;

    /// <summary>
    /// Level-up results keyed UpLevel, UpHp, UpAtk, UpDef, UpSpeed, UpRecovery and GetSkill; a
    /// later level-up in the same result overwrites the values, except GetSkill, which accumulates
    /// lines.
    /// </summary>
    Dictionary<string, string> UpParamsMap = new Dictionary<string, string>();

    //ユニットごとの登場数
    public Dictionary<string, int> teamPlayerNumMap = new Dictionary<string, int>();

    /// <summary>
    /// Number of tutorial pages already advanced; tutrialButton uses it to choose the page to hide
    /// and the next one to show.
    /// </summary>
    int turialButtonCount = 0;

    //報酬追加できるか
    bool canRewardAdd = true;

    /// <summary>
    /// Runs before Start, so the map and music are set before any unit is built.
    /// </summary>
    private void Awake()
    {
        // Caps rendering at 30 frames per second; the per-frame tag searches in Update run at this
        // rate.
        Application.targetFrameRate = 30;
        // Defaults to 0 when the key has never been saved.
        DevMode = PlayerPrefs.GetInt("DevMode", 0);

        //マップ
        if (Array.IndexOf(sougenMapTargets, StageNo) >= 0)
        {
            // IndexOf returns -1 when StageNo is absent, so the first table containing it decides
            // the map: stage 6 is in the first table and activates maps[0].
            maps[0].SetActive(true);
        }
        else if (Array.IndexOf(sabakuMapTargets, StageNo) >= 0)
        {
            maps[1].SetActive(true);
        }
        else if (Array.IndexOf(koriTargets, StageNo) >= 0)
        {
            maps[2].SetActive(true);
        }
        else if (Array.IndexOf(numaMapTargets, StageNo) >= 0)
        {
            maps[3].SetActive(true);
        }
        else if (Array.IndexOf(hokoraMapTargets, StageNo) >= 0)
        {
            maps[4].SetActive(true);
        }
        else if (Array.IndexOf(bossShiroMapTargets, StageNo) >= 0)
        {
            maps[5].SetActive(true);
        }
        else
        {
            // Stages 0, 8888, 9999 and any other number outside the six tables land here.
            maps[0].SetActive(true);
        }

        //サウンド
        if (StageNo == 1)
        {
            // Stage 1 gets the tutorial track, 17 and 20 share one boss track, 21 and 22 each have
            // their own, and every other stage plays the normal track.
            SoundManager.Instance.PlayBattleTutorialBGM();
        }
        else if (StageNo == 17 || StageNo == 20)
        {
            SoundManager.Instance.PlayBattleMiddleBossBGM();
        }
        else if (StageNo == 21)
        {
            SoundManager.Instance.PlayBattleFinalBossBGM();
        }
        else if (StageNo == 22)
        {
            SoundManager.Instance.PlayBattleLastBGM();
        }
        else
        {
            SoundManager.Instance.PlayBattleNormalBGM();
        }
    }

    /// <summary>
    /// Backs up the save, ensures a player record exists, builds both sides for the StageNo mode,
    /// then counts units and shows the start screen or tutorial. The team builders must run before
    /// the unit counts and initLife are read, since both depend on the spawned objects and final
    /// stats.
    /// </summary>
    private void Start()
    {
        //パーティデータのバックアップ
        if (ES2.Exists("selectedPlayerList"))
        {
            // Copies of the saved party lists taken before the battle; UpdateDeadOPlayerData later
            // overwrites the saved lists, so these hold the state from before it.
            backupSelectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        }
        if (ES2.Exists("getPlayerList"))
        {
            backupGetPlayerList = ES2.Load<GetPlayerList>("getPlayerList");
        }

        if (ES2.Exists("playerData"))
        {
            playerData = ES2.Load<PlayerParamModel>("playerData");
        }
        else
        {
            // With no saved record, a level 1 main player with fixed starting stats is created and
            // saved at once, so the record exists for the rest of the scene.
            playerData = new PlayerParamModel();
            playerData.animator = "MainPlayer";
            playerData.atk = 20;
            playerData.atkRange = 1;
            playerData.bornCount = 0;
            playerData.charName = "ほげ";
            playerData.charType = 1;
            playerData.def = 10;
            playerData.delay = 1;
            playerData.detail = string.Empty;
            playerData.homing = 0;
            playerData.life = 1000;
            playerData.num = 1;
            playerData.rare = 5;
            playerData.recoveryPoint = 2;
            playerData.speed = 30;
            playerData.spriteName = string.Empty;
            playerData.exp = 0;
            playerData.level = 1;
            playerData.knockBack = 4;
            playerData.comment = "test";
            ES2.Save<PlayerParamModel>(playerData, "playerData");
        }
        //共有ボタンを非表示にする
        GameObject shareButton = GameObject.Find("ShareButton");
        // GameObject.Find returns only active objects, so the button is looked up before being
        // hidden; the friend branch shows it again and every other mode leaves it hidden.
        shareButton.SetActive(false);

        if (StageNo == 0)
        {
            // 戦闘訓練
            Analytics.CustomEvent("戦闘シミュレーション");
            // Both calls read the saved unit lists; the true call builds the player side and the
            // false call the opposing side from the other unit. The reward button is disabled here
            // and in the friend and training branches.
            EnemyReaderImage1.SetActive(true);
            GameObject.Find("ReMemberButton").GetComponent<Button>().interactable = false;
            MakeOwnTeamBySimulate(true);
            MakeOwnTeamBySimulate(false);
        }
        else if (StageNo == 9999)
        {
            //対人戦
            Analytics.CustomEvent("フレバト");
            // Moves the coin area one world unit left and shows the share button, which stays
            // hidden in every other mode.
            Vector3 x = coinGetArea.transform.position;
            coinGetArea.transform.position = new Vector3(x.x - 1f, x.y, x.z);
            shareButton.SetActive(true);
            GameObject.Find("ReMemberButton").GetComponent<Button>().interactable = false;
            EnemyReaderImage1.SetActive(true);
            
            // 3番目の編成を使用する
            SelectedPlayerList selectedPlayerList = null;
            if (ES2.Exists("selectedPlayerList"))
            {
                selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
            }
            // The friend battle uses the third saved unit; selectedPlayerList must exist here,
            // because a missing save leaves it null and the member access throws.
            MakeTeamLoad(playerData, selectedPlayerList.unit3SelectedPlayerList, true);

            List<FrendData> frendDataList = ES2.LoadList<FrendData>("frendDataList");
            // The friend's main player record and team are built as the opposing side.
            FrendData frendData = frendDataList[frendNo];
            MakeTeamLoad(frendData.mainPlayer, frendData.teamPlayerList, false);
        }
        else
        {
            //ストーリーモード
            MakeOwnTeamByStory();
            // Story stages and training both run these two builders; MakeOwnTeamByEnemy reads the
            // enemy table for StageNo and EndressLv.
            MakeOwnTeamByEnemy();

            if (StageNo == 8888)
            {
                // Training sends an analytics event without the stage number and disables the
                // reward button; story stages send StageNo with their event.
                Analytics.CustomEvent("訓練バトル");
                GameObject.Find("ReMemberButton").GetComponent<Button>().interactable = false;
            }
            else
            {
                Dictionary<string, object> StageNoDic = new Dictionary<string, object>{{"StageNo", StageNo}};
                Analytics.CustomEvent("ストーリーバトル", StageNoDic);
            }
        }

        //処理速度
        Time.timeScale = 1;

        // Read after the builders set life, so it includes leader and team HP bonuses and the
        // DevMode factor.
        initLife = mainPlayerObject.GetComponent<Player2>().life;

        //スタート画面を表示
        if (StageNo == 1)
        {
            //チュートリアルのみ実行
            PanelObject.SetActive(true);
            // The tutorial shows its first page instead of the start screen; tutrialButton opens
            // the start screen after the last page.
            tutrialCanvas.SetActive(true);
            buttonDetail0.SetActive(true);
        }
        else
        {
            // The coroutine slides the start area in after 0.8 seconds while StartAreaView fills
            // in the title and skill text straight away.
            StartCoroutine(ViewStartAreaView());
            //スタート画面にスキルを表示させる
            StartAreaView(playerData.level);
        }

        //プレイヤー数表示
        GameObject[] playerTags = GameObject.FindGameObjectsWithTag("Player");
        GameObject[] enemyTags = GameObject.FindGameObjectsWithTag("Enemy");

        // Counted once here after spawning and used as the full mark of each side's bar.
        PlayerMaxNum = playerTags.Length;
        EnemyMaxNum = enemyTags.Length;

        ReSearchTag();

        // Runs until a result is reached, saving unit counts every 5 seconds.
        StartCoroutine(UpdatePlayerNumData());

        // Looked up by name once, because ChangeAutoMode and PushPlaySpeed swap the sprites on
        // these buttons.
        AutoButton = GameObject.Find("AutoButton");
        PlaySpeedButton = GameObject.Find("PlaySpeedButton");

        IconTotsugekiStartPos = IconTotsugeki.transform.position;
        IconTaikyakuStartPos = IconTaikyaku.transform.position;
        IconJinkeiStartPos = IconJinkei.transform.position;

        // Starts the battle with the advance command selected, including its sound and icon move.
        PushGoCommand();

        GameObject[] tags = GameObject.FindGameObjectsWithTag("Enemy");
        Debug.Log("enemyTags.Length:"+tags.Length);
    }

    /// <summary>
    /// Shows each leader skill name and then each team skill name one at a time: the label appears
    /// at full scale for 1.2 seconds, shrinks to 0.1 over 0.5 seconds, then hides, so each skill
    /// takes 1.7 seconds. The team list is chosen by the same StageNo rules as StartAreaView.
    /// </summary>
    IEnumerator ViewSkill(int level){

        List<string> leaderSkillList = LeaderSkill.findLeaderSkillStr(level);
        for (int i = 0; i < leaderSkillList.Count; i++)
        {
            string skillName = leaderSkillList[i];
            skillNameText.GetComponent<Text>().text = "リーダースキル：\n" + skillName;
            skillNameText.transform.localScale = new Vector3(1f, 1f, 1f);
            skillNameText.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            skillNameText.transform.DOScale(0.1f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            skillNameText.SetActive(false);
        }

        SelectedPlayerList selectedPlayerList = null;
        if (ES2.Exists("selectedPlayerList"))
        {
            selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        }
        List<PlayerParamModel> teamPlayerList = new List<PlayerParamModel>();
        if(StageNo == 0){
            if(simulateUnitNo == 1){
                teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
            }
            else{
                teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
            }
        }
        else if(StageNo == 9999){
            teamPlayerList = selectedPlayerList.unit3SelectedPlayerList;
        }
        else{
            if(selectedPlayerList.selectUnitNo == 1){
                teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
            }
            else{
                teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
            }
        }

        List<string> teamSkillList = TeamSkill.getTeamSkillStr(teamPlayerList);
        for (int i = 0; i < teamSkillList.Count; i++)
        {
            string skillName = teamSkillList[i];
            skillNameText.GetComponent<Text>().text = "チームスキル：\n" + skillName;

            skillNameText.transform.localScale = new Vector3(1f, 1f, 1f);
            skillNameText.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            skillNameText.transform.DOScale(0.1f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            skillNameText.SetActive(false);
        }
    }

    /// <summary>
    /// ストーリーモード自分のチーム編成
    /// </summary>
    void MakeOwnTeamByStory()
    {
        //リーダースキル発動中
        Dictionary<string, float> leaderSkill = LeaderSkill.getLeaderSkill(playerData.level);
        // Leader skill values are fractions applied as x + x * bonus: a 0.1 atk entry turns attack
        // 20 into 22. The dictionary must hold all eight keys read here.
        float skillAtk = leaderSkill["atk"];
        float skillDef = leaderSkill["def"];
        float skillHp = leaderSkill["hp"];
        float skillRecovery = leaderSkill["recovery"];
        float skillAtkRange = leaderSkill["atkRange"];
        float skillSpeed = leaderSkill["speed"];
        float skillDelay = leaderSkill["delay"];
        float skillHorming = leaderSkill["horming"];

        //チームスキル発動確認
        SelectedPlayerList selectedPlayerList = null;
        if (ES2.Exists("selectedPlayerList"))
        {
            selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        }
        List<PlayerParamModel> teamPlayerList = new List<PlayerParamModel>();
        // Team skill values add to the leader values, so a 0.1 leader bonus plus a 0.05 team bonus
        // gives +15%. Without saved party data the team list stays empty and only leader skills
        // apply.
        if (selectedPlayerList != null)
        {
            //どちらのユニットを選択しているか
            if (selectedPlayerList.selectUnitNo == 1)
            {
                teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
            }
            else
            {
                teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
            }

            Dictionary<string, float> skillMap = TeamSkill.getTeamSkill(teamPlayerList);
            skillAtk += skillMap["atk"];
            skillDef += skillMap["def"];
            skillHp += skillMap["hp"];
            skillSpeed += skillMap["speed"];
            skillRecovery += skillMap["recovery"];
            skillAtkRange += skillMap["atkRange"];
            skillDelay += skillMap["delay"];
            skillHorming += skillMap["horming"];
        }

        string playerName = playerData.charName;
        int playerLevel = playerData.level;
        NameText.GetComponent<Text>().text = playerName + " " + "LV." + playerLevel;

        int monitorScale = 1;
        if (DevMode == 1)
        {
            monitorScale = 100;
        }

        // DevMode multiplies life and attack by 100 only in this builder; the other builders
        // ignore it.
        float life = playerData.life * monitorScale;
        int atk = (int)playerData.atk * monitorScale;
        int def = (int)playerData.def;
        // Speed and delay are stored ten times larger than the in-battle values: saved speed 30
        // becomes 3.
        float speed = playerData.speed / 10;
        float delay = playerData.delay / 10;
        int charType = playerData.charType;
        int recoveryPoint = (int)playerData.recoveryPoint;

        Player2 player2 = mainPlayerObject.GetComponent<Player2>();
        // Life and max life get the same boosted value, truncated once: life 1000 with a combined
        // HP bonus of 0.15 gives 1150.
        player2.life = (int)(life + (life * skillHp));
        player2.maxLife = (int)(life + (life * skillHp));
        player2.atk = (int)(atk + (atk * skillAtk));
        player2.def = (int)(def + (def * skillDef));
        // Defence is capped at 75 after the bonus for the main player and for spawned allies;
        // enemies from MakeOwnTeamByEnemy have no such cap.
        if(player2.def > 75){
            player2.def = 75;
        }
        player2.speed = speed + (speed * skillSpeed);
        player2.delay = delay + (delay * skillDelay);
        player2.charType = charType;
        player2.recoveryPoint = (int)(recoveryPoint + (recoveryPoint * skillRecovery));
        player2.level = playerLevel;
        player2.knockBack = playerData.knockBack;
        player2.animatorName = playerData.animator;

        //最終決戦はアランも一緒に戦う
        if (StageNo == 21)
        {
            //まずはアランを先頭に持ってくる。
            PlayerParamModel pp = new PlayerParamModel();
            // Stage 21 adds an extra member built from the main player's finished stats with
            // double life; speed, delay, range and homing are multiplied by 10 so the loop's
            // division by 10 gives back the in-battle values. It uses the Aran controller and a
            // count of 1.
            pp.life = player2.life * 2;
            pp.atk = player2.atk;
            pp.def = player2.def;
            pp.speed = player2.speed * 10;
            pp.delay = player2.delay * 10;
            pp.recoveryPoint = player2.recoveryPoint;
            pp.atkRange = player2.atkRange * 10;
            pp.charType = player2.charType;
            pp.homing = player2.homing * 10;
            pp.animator = "Aran";
            pp.knockBack = player2.knockBack;
            pp.num = 1;
            // Inserted at index 0, so it takes the first formation slot at (1, -2.5); the list is
            // the one just loaded from the save, and UpdateDeadOPlayerData reloads the save
            // instead of using it.
            teamPlayerList.Insert(0, pp);
        }

        // Player rows start at y -2.5 and go down; x alternates sides outward from the centre.
        float width = 0f;
        float height = -2.5f;
        int memberFormationPoint = 0;
        for (int no = 0; no < teamPlayerList.Count; no++)
        {
            // Each unit's animator becomes a key in teamPlayerNumMap through Add, so two units
            // with the same animator in one list throw an ArgumentException.
            PlayerParamModel playerParam = teamPlayerList[no];

            //ユニットごとの登場数を記録
            teamPlayerNumMap.Add(playerParam.animator,playerParam.num);

            //パラメータの初期化
            int currentCharType = playerParam.charType;
            int num = playerParam.num;
            float currentLife = playerParam.life;
            float currentAtk = playerParam.atk;
            float currentDef = playerParam.def;
            float currentSpeed = playerParam.speed / 10;
            float currentDelay = playerParam.delay / 10;
            float currentRecoveryPoint = playerParam.recoveryPoint;
            float currentAtkRange = playerParam.atkRange / 10;
            float currentHoming = playerParam.homing / 10;
            int knockBack = playerParam.knockBack;
            
            for (int i = 0; i < num; i++)
            {
                // Every eighth member starts a new row one unit lower and resets width. For slots
                // 0 to 8, x goes 1, -1, 2, -2, 3, -3, 4, -4, and the ninth member sits at x 1, y
                // -3.5. The != 0 test keeps the first row at -2.5.
                if (memberFormationPoint != 0 && memberFormationPoint % 8 == 0)
                {
                    height--;
                    width = 0;
                }
                if (memberFormationPoint % 2 == 0)
                {
                    width = Math.Abs(width) + 1;
                }
                else
                {
                    width = width * -1;
                }
                //Player仲間生成
                GameObject teamMember;
                // charType 3 spawns the big prefab with BigPlayer and a bornCount; every other
                // type uses the normal Player2 prefab.
                if (playerParam.charType != 3)
                {
                    teamMember = Instantiate(teamMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);

                    // worldPositionStays false makes the spawn coordinates local to
                    // SpritesTransform, so the formation sits relative to that parent.
                    teamMember.transform.SetParent(SpritesTransform, false);
                    //パラメータセット
                    Player2 player3 = teamMember.GetComponent<Player2>();
                    player3.life = currentLife + (currentLife * skillHp);
                    // Base and bonus are truncated separately: attack 25 with a 0.1 bonus gives 25
                    // + 2 = 27.
                    player3.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                    player3.def = (int)currentDef + (int)(currentDef * skillDef);
                    if(player3.def > 75){
                        player3.def = 75;
                    }
                    player3.speed = currentSpeed + (currentSpeed * skillSpeed);
                    player3.delay = currentDelay + (currentDelay * skillDelay);
                    player3.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                    player3.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                    player3.charType = currentCharType;
                    player3.homing = currentHoming + (currentHoming * skillHorming);
                    player3.animatorName = playerParam.animator;
                    player3.knockBack = knockBack;
                }
                else
                {
                    teamMember = Instantiate(teamBigMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                    teamMember.transform.SetParent(SpritesTransform, false);
                    //パラメータセット
                    BigPlayer bigTeam = teamMember.GetComponent<BigPlayer>();
                    bigTeam.life = currentLife + (currentLife * skillHp);
                    bigTeam.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                    bigTeam.def = (int)currentDef + (int)(currentDef * skillDef);
                    if (bigTeam.def > 75)
                    {
                        bigTeam.def = 75;
                    }
                    bigTeam.speed = currentSpeed + (currentSpeed * skillSpeed);
                    bigTeam.delay = currentDelay + (currentDelay * skillDelay);
                    bigTeam.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                    bigTeam.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                    bigTeam.charType = currentCharType;
                    bigTeam.homing = currentHoming + (currentHoming * skillHorming);
                    bigTeam.bornCount = playerParam.bornCount;
                    bigTeam.animatorName = playerParam.animator;
                    bigTeam.knockBack = playerParam.knockBack;
                }

                //アニメーションControllerセット
                teamMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + playerParam.animator)) as RuntimeAnimatorController;
                // Counts spawned members rather than list entries, so a unit with num 3 fills
                // three consecutive slots.
                memberFormationPoint++;
            }
        }
    }

    /// <summary>
    /// ストーリーモードの敵
    /// </summary>
    void MakeOwnTeamByEnemy()
    {
        // 敵パラメータ+-enemyLevelPoint
        float enemyLevelPoint = 0;
        // playMode scales enemy stats by 1 + enemyLevelPoint: 0 gives x0.5, 1 gives x1 and 2 gives
        // x2, so life 200 becomes 100, 200 or 400. Any other playMode keeps 0, the same as 1.
        if(playMode == 0){
            enemyLevelPoint = -0.5f;
        }
        else if(playMode == 1){
            enemyLevelPoint = 0;
        }
        else if(playMode == 2){
            enemyLevelPoint = 1;
        }
        // Enemy rows start above the players: the slot-0 modulo test raises height to 4 before the
        // first member is placed, and each later row goes up by one.
        float width = 1f;
        float height = 3f;
        // Wraps StageEnemyData; each returned entry gives one enemy type's stats, count, readerFlg
        // and experience.
        List<PlayerParamModel> teamEnemyPlayerList = GetStageEnemyData(StageNo, EndressLv);
        int memberFormationPoint = 0;
        for (int no = 0; no < teamEnemyPlayerList.Count; no++)
        {
            PlayerParamModel enemyPlayerParam = teamEnemyPlayerList[no];
            //パラメータの初期化
            int enemyCurrentCharType = enemyPlayerParam.charType;
            int enemyNum = enemyPlayerParam.num;
            float enemyCurrentLife = enemyPlayerParam.life;
            float enemyCurrentAtk = enemyPlayerParam.atk;
            float enemyCurrentDef = enemyPlayerParam.def;
            float enemyCurrentSpeed = enemyPlayerParam.speed / 10;
            float enemyCurrentDelay = enemyPlayerParam.delay / 10;
            float enemyCurrentRecoveryPoint = enemyPlayerParam.recoveryPoint;
            float enemyCurrentAtkRange = enemyPlayerParam.atkRange / 10;
            float enemyCurrentHoming = enemyPlayerParam.homing / 10;
            int enemyCurrentExp = enemyPlayerParam.exp;
            int enemyReaderFlg = enemyPlayerParam.readerFlg;
            int enemyKnockBack = enemyPlayerParam.knockBack;

            for (int i = 0; i < enemyNum; i++)
            {
                //Player仲間生成
                GameObject enemyMember;
                // A leader entry that is not a boss is placed at (0, 5) with exPoint and readerFlg
                // copied, and it turns on the enemy leader icon.
                if (enemyReaderFlg == 1 && enemyPlayerParam.charType != 4)
                {
                    //船長
                    enemyMember = Instantiate(enemyMemberPrefab, new Vector3(0, 5, 0), Quaternion.identity);
                    enemyMember.transform.SetParent(SpritesTransform, false);
                    //パラメータセット
                    Enemy enemy3 = enemyMember.GetComponent<Enemy>();
                    enemy3.life = enemyCurrentLife + (enemyCurrentLife * enemyLevelPoint);
                    enemy3.atk = (int)enemyCurrentAtk + (int)(enemyCurrentAtk * enemyLevelPoint);
                    enemy3.def = (int)enemyCurrentDef + (int)(enemyCurrentDef * enemyLevelPoint);
                    enemy3.speed = enemyCurrentSpeed + (enemyCurrentSpeed * enemyLevelPoint);
                    // Delay, like knockBack and exPoint, is copied without the difficulty factor.
                    enemy3.delay = enemyCurrentDelay;
                    enemy3.recoveryPoint = (int)enemyCurrentRecoveryPoint + (int)(enemyCurrentRecoveryPoint * enemyLevelPoint);
                    enemy3.atkRange = enemyCurrentAtkRange + (enemyCurrentAtkRange * enemyLevelPoint);
                    enemy3.charType = enemyCurrentCharType;
                    enemy3.homing = enemyCurrentHoming + (enemyCurrentHoming * enemyLevelPoint);
                    enemy3.exPoint = enemyCurrentExp;
                    enemy3.readerFlg = enemyReaderFlg;
                    enemy3.knockBack = enemyKnockBack;

                    //アニメーションControllerセット
                    enemyMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + enemyPlayerParam.animator)) as RuntimeAnimatorController;

                    //船長表示
                    EnemyReaderImage1.SetActive(true);
                }
                else
                {
                    // Same pattern as the player rows, mirrored upward: slots 0 to 7 sit at y 4
                    // with x 1, -1, 2, -2, 3, -3, 4, -4, and slot 8 starts y 5. Leader entries
                    // that are not bosses skip this block.
                    if (memberFormationPoint % 8 == 0)
                    {
                        height++;
                        width = 0;
                    }
                    if (memberFormationPoint % 2 == 0)
                    {
                        width = Math.Abs(width) + 1;
                    }
                    else
                    {
                        width = width * -1;
                    }

                    // charType 4 spawns the boss prefab at (0, 5) regardless of the slot just
                    // computed; it still uses a slot unless readerFlg is 1.
                    if (enemyPlayerParam.charType == 4)
                    {
                        enemyMember = Instantiate(enemyBossMemberPrefab, new Vector3(0, 5, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        BossEnemy bossEnemy = enemyMember.GetComponent<BossEnemy>();
                        bossEnemy.life = enemyCurrentLife + (enemyCurrentLife * enemyLevelPoint);
                        bossEnemy.atk = (int)enemyCurrentAtk + (int)(enemyCurrentAtk * enemyLevelPoint);
                        bossEnemy.def = (int)enemyCurrentDef + (int)(enemyCurrentDef * enemyLevelPoint);
                        bossEnemy.speed = enemyCurrentSpeed + (enemyCurrentSpeed * enemyLevelPoint);
                        bossEnemy.delay = enemyCurrentDelay;
                        bossEnemy.recoveryPoint = (int)enemyCurrentRecoveryPoint + (int)(enemyCurrentRecoveryPoint * enemyLevelPoint);
                        bossEnemy.charType = enemyCurrentCharType;
                        bossEnemy.homing = enemyCurrentHoming + (enemyCurrentHoming * enemyLevelPoint);
                        bossEnemy.bornCount = enemyPlayerParam.bornCount;

                        bossEnemy.readerFlg = enemyPlayerParam.readerFlg;
                        bossEnemy.exPoint = enemyCurrentExp;
                        bossEnemy.knockBack = enemyKnockBack;
                    }
                    else if (enemyPlayerParam.charType != 3)
                    {
                        enemyMember = Instantiate(enemyMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        Enemy enemy3 = enemyMember.GetComponent<Enemy>();
                        enemy3.life = enemyCurrentLife + (enemyCurrentLife * enemyLevelPoint);
                        enemy3.atk = (int)enemyCurrentAtk + (int)(enemyCurrentAtk * enemyLevelPoint);
                        enemy3.def = (int)enemyCurrentDef + (int)(enemyCurrentDef * enemyLevelPoint);
                        enemy3.speed = enemyCurrentSpeed + (enemyCurrentSpeed * enemyLevelPoint);
                        enemy3.delay = enemyCurrentDelay;
                        enemy3.recoveryPoint = (int)enemyCurrentRecoveryPoint + (int)(enemyCurrentRecoveryPoint * enemyLevelPoint);
                        enemy3.atkRange = enemyCurrentAtkRange + (enemyCurrentAtkRange * enemyLevelPoint);
                        enemy3.charType = enemyCurrentCharType;
                        enemy3.homing = enemyCurrentHoming + (enemyCurrentHoming * enemyLevelPoint);
                        enemy3.exPoint = enemyCurrentExp;
                        enemy3.readerFlg = enemyReaderFlg;
                        enemy3.knockBack = enemyKnockBack;
                    }
                    else
                    {
                        enemyMember = Instantiate(enemyBigMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        BigEnemy bigEnemy = enemyMember.GetComponent<BigEnemy>();
                        bigEnemy.life = enemyCurrentLife + (enemyCurrentLife * enemyLevelPoint);
                        bigEnemy.atk = (int)enemyCurrentAtk + (int)(enemyCurrentAtk * enemyLevelPoint);
                        bigEnemy.def = (int)enemyCurrentDef + (int)(enemyCurrentDef * enemyLevelPoint);
                        bigEnemy.speed = enemyCurrentSpeed + (enemyCurrentSpeed * enemyLevelPoint);
                        bigEnemy.delay = enemyCurrentDelay;
                        bigEnemy.recoveryPoint = (int)enemyCurrentRecoveryPoint + (int)(enemyCurrentRecoveryPoint * enemyLevelPoint);
                        bigEnemy.charType = enemyCurrentCharType;
                        bigEnemy.homing = enemyCurrentHoming + (enemyCurrentHoming * enemyLevelPoint);
                        bigEnemy.bornCount = enemyPlayerParam.bornCount;
                        bigEnemy.exPoint = enemyCurrentExp;
                        bigEnemy.knockBack = enemyKnockBack;
                        bigEnemy.animatorName = enemyPlayerParam.animator;
                    }
                    //アニメーションControllerセット
                    enemyMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + enemyPlayerParam.animator)) as RuntimeAnimatorController;
                }
                enemyMember.transform.SetParent(SpritesTransform, false);
                // Leaders do not consume a slot, so the first ordinary enemy still gets the first
                // slot of the first row.
                if (enemyReaderFlg != 1)
                {

                    memberFormationPoint++;
                }
            }
        }
    }


    /// <summary>
    /// 各ユニットのパラメータオブジェクト指定
    /// </summary>
    void MakeOwnTeamBySimulate(bool playerTeamFlg)
    {
        // Builds one side of the simulation. With playerTeamFlg true the main player and the
        // chosen unit form the player side; with false an enemy captain with the main player's
        // stats leads the other unit. Both sides use the same leader skill level.
        EnemyReaderImage1.SetActive(true);

        //リーダースキル発動中
        Dictionary<string, float> leaderSkill = LeaderSkill.getLeaderSkill(playerData.level);
        float skillAtk = leaderSkill["atk"];
        float skillDef = leaderSkill["def"];
        float skillHp = leaderSkill["hp"];
        float skillRecovery = leaderSkill["recovery"];
        float skillAtkRange = leaderSkill["atkRange"];
        float skillSpeed = leaderSkill["speed"];
        float skillDelay = leaderSkill["delay"];
        float skillHorming = leaderSkill["horming"];

        //チームスキル発動確認
        SelectedPlayerList selectedPlayerList = null;
        if (ES2.Exists("selectedPlayerList"))
        {
            selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        }
        List<PlayerParamModel> teamPlayerList = new List<PlayerParamModel>();
        if (selectedPlayerList != null)
        {
            // The two calls read opposite units, so the two saved units fight each other;
            // simulateUnitNo 1 gives the player unit 1.
            if (playerTeamFlg)
            {
                //どちらのユニットを選択しているか
                if (simulateUnitNo == 1)
                {
                    teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
                }
                else
                {
                    teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
                }
            }
            else
            {
                if (simulateUnitNo == 1)
                {
                    //どちらのユニットを選択しているか
                    teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
                }
                else
                {
                    teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
                }
            }

            Dictionary<string, float> skillMap = TeamSkill.getTeamSkill(teamPlayerList);
            skillAtk += skillMap["atk"];
            skillDef += skillMap["def"];
            skillHp += skillMap["hp"];
            skillSpeed += skillMap["speed"];
            skillRecovery += skillMap["recovery"];
            skillAtkRange += skillMap["atkRange"];
            skillDelay = skillMap["delay"];
            skillHorming = skillMap["horming"];
        }

        if (playerTeamFlg)
        {
            string playerName = playerData.charName;
            int playerLevel = playerData.level;
            NameText.GetComponent<Text>().text = playerName + " " + "Lv." + playerLevel;

            float life = playerData.life;
            int atk = (int)playerData.atk;
            int def = (int)playerData.def;
            float speed = playerData.speed / 10;
            float delay = playerData.delay / 10 ;
            int charType = playerData.charType;
            int recoveryPoint = (int)playerData.recoveryPoint;
            int knockBack = playerData.knockBack;

            Player2 player2 = mainPlayerObject.GetComponent<Player2>();
            player2.life = (int)(life + (life * skillHp)) ;
            player2.maxLife = (int)(life + (life * skillHp));
            player2.atk = (int)(atk + (atk * skillAtk));
            player2.def = (int)(def + (def * skillDef));
            if (player2.def > 75)
            {
                player2.def = 75;
            }
            player2.speed = speed + (speed * skillSpeed);
            player2.delay = delay + (delay * skillDelay);
            player2.charType = charType;
            player2.recoveryPoint = (int)(recoveryPoint + (recoveryPoint * skillRecovery));
            player2.level = playerLevel;
            player2.animatorName = playerData.animator;
            player2.knockBack = knockBack;

            float width = 0f;
            float height = -2.5f;
            int memberFormationPoint = 0;
            for (int no = 0; no < teamPlayerList.Count; no++)
            {
                PlayerParamModel playerParam = teamPlayerList[no];

                //ユニットごとの登場数を記録
                teamPlayerNumMap.Add(playerParam.animator, playerParam.num);

                //パラメータの初期化
                int currentCharType = playerParam.charType;
                int num = playerParam.num;
                float currentLife = playerParam.life;
                float currentAtk = playerParam.atk;
                float currentDef = playerParam.def;
                float currentSpeed = playerParam.speed / 10;
                float currentDelay = playerParam.delay / 10;
                float currentRecoveryPoint = playerParam.recoveryPoint;
                float currentAtkRange = playerParam.atkRange / 10;
                float currentHoming = playerParam.homing / 10;
                int currentKnockBack = playerParam.knockBack;

                for (int i = 0; i < num; i++)
                {
                    if (memberFormationPoint != 0 && memberFormationPoint % 8 == 0)
                    {
                        height--;
                        width = 0;
                    }
                    if (memberFormationPoint % 2 == 0)
                    {
                        width = Math.Abs(width) + 1;
                    }
                    else
                    {
                        width = width * -1;
                    }
                    //Player仲間生成
                    GameObject teamMember;
                    if (playerParam.charType != 3)
                    {
                        teamMember = Instantiate(teamMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        teamMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        Player2 player3 = teamMember.GetComponent<Player2>();
                        player3.life = currentLife + (currentLife * skillHp);
                        player3.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        player3.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (player3.def > 75)
                        {
                            player3.def = 75;
                        }
                        player3.speed = currentSpeed + (currentSpeed * skillSpeed);
                        player3.delay = currentDelay + (currentDelay * skillDelay);
                        player3.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        player3.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                        player3.charType = currentCharType;
                        player3.homing = currentHoming + (currentHoming * skillHorming);
                        player3.animatorName = playerParam.animator;
                        player3.knockBack = playerParam.knockBack;
                    }
                    else
                    {
                        teamMember = Instantiate(teamBigMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        teamMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        BigPlayer bigTeam = teamMember.GetComponent<BigPlayer>();
                        bigTeam.life = currentLife + (currentLife * skillHp);
                        bigTeam.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        bigTeam.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (bigTeam.def > 75)
                        {
                            bigTeam.def = 75;
                        }
                        bigTeam.speed = currentSpeed + (currentSpeed * skillSpeed);
                        bigTeam.delay = currentDelay + (currentDelay * skillDelay);
                        bigTeam.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        bigTeam.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                        bigTeam.charType = currentCharType;
                        bigTeam.homing = currentHoming + (currentHoming * skillHorming);
                        bigTeam.bornCount = playerParam.bornCount;
                        bigTeam.animatorName = playerParam.animator;
                        bigTeam.knockBack = currentKnockBack;
                    }

                    //アニメーションControllerセット
                    teamMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + playerParam.animator)) as RuntimeAnimatorController;
                    memberFormationPoint++;
                }
            }
        }
        else
        {
            //シミュレート画面の敵船長
            EnemyReaderImage1.SetActive(true);
            // The opposing captain is an enemy prefab at (0, 5) with the Aran controller and the
            // main player's own boosted stats.
            string playerName = playerData.charName;
            int playerLevel = playerData.level;
            NameText.GetComponent<Text>().text = playerName + " " + "Lv." + playerLevel;

            float life = playerData.life;
            int atk = (int)playerData.atk;
            int def = (int)playerData.def;
            float speed = playerData.speed / 10;
            float delay = playerData.delay / 10;
            int charType = playerData.charType;
            int recoveryPoint = (int)playerData.recoveryPoint;

            //Player仲間生成
            GameObject teamMember = Instantiate(enemyMemberPrefab, new Vector3(0, 5, 0), Quaternion.identity);
            teamMember.transform.SetParent(SpritesTransform, false);
            //アニメーションControllerセット
            teamMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/Aran")) as RuntimeAnimatorController;
            //パラメータセット
            Enemy enemy3 = teamMember.GetComponent<Enemy>();
            enemy3.life = life + (life * skillHp);
            enemy3.maxLife = life + (life * skillHp);
            enemy3.atk = (int)(atk + (atk * skillAtk));
            enemy3.def = (int)(def + (def * skillDef));
            if (enemy3.def > 75)
            {
                enemy3.def = 75;
            }
            enemy3.speed = speed + (speed * skillSpeed);
            enemy3.delay = delay + (delay * skillDelay);
            enemy3.charType = charType;
            enemy3.recoveryPoint = (int)(recoveryPoint + (recoveryPoint * skillRecovery));
            // readerFlg 1 marks it as the leader; exPoint is 0 here and on each opposing troop
            // this builder spawns.
            enemy3.readerFlg = 1;
            enemy3.exPoint = 0;

            int memberFormationPoint = 0;
            float width = 1f;
            float height = 3f;
            for (int no = 0; no < teamPlayerList.Count; no++)
            {
                PlayerParamModel playerParam = teamPlayerList[no];
                //パラメータの初期化
                int currentCharType = playerParam.charType;
                int num = playerParam.num;
                float currentLife = playerParam.life;
                float currentAtk = playerParam.atk;
                float currentDef = playerParam.def;
                float currentSpeed = playerParam.speed / 10;
                float currentDelay = playerParam.delay / 10;
                float currentRecoveryPoint = playerParam.recoveryPoint;
                float currentAtkRange = playerParam.atkRange / 10;
                float currentHoming = playerParam.homing / 10;
                int currentKnockBack = playerParam.knockBack;
                for (int i = 0; i < num; i++)
                {
                    // Unlike the player rows, this test also fires on slot 0, so the first
                    // opposing row starts at y 4.
                    if (memberFormationPoint % 8 == 0)
                    {
                        height++;
                        width = 0;
                    }
                    if (memberFormationPoint % 2 == 0)
                    {
                        width = Math.Abs(width) + 1;
                    }
                    else
                    {
                        width = width * -1;
                    }
                    //Player仲間生成
                    GameObject enemyMember;
                    if (playerParam.charType != 3)
                    {
                        enemyMember = Instantiate(enemyMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        Enemy enemy1 = enemyMember.GetComponent<Enemy>();
                        enemy1.life = currentLife + (currentLife * skillHp);
                        enemy1.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        enemy1.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (enemy1.def > 75)
                        {
                            enemy1.def = 75;
                        }
                        enemy1.speed = currentSpeed + (currentSpeed * skillSpeed);
                        enemy1.delay = currentDelay + (currentDelay * skillDelay);
                        enemy1.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        enemy1.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                        enemy1.charType = currentCharType;
                        enemy1.homing = currentHoming + (currentHoming * skillHorming);
                        enemy1.readerFlg = 0;
                        enemy1.exPoint = 0;
                        enemy1.knockBack = currentKnockBack;
                    }
                    else
                    {
                        enemyMember = Instantiate(enemyBigMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        BigEnemy bigEnemy = enemyMember.GetComponent<BigEnemy>();
                        bigEnemy.life = currentLife + (currentLife * skillHp);
                        bigEnemy.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        bigEnemy.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (bigEnemy.def > 75)
                        {
                            bigEnemy.def = 75;
                        }
                        bigEnemy.speed = currentSpeed + (currentSpeed * skillSpeed);
                        bigEnemy.delay = currentDelay + (currentDelay * skillDelay);
                        bigEnemy.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        bigEnemy.charType = currentCharType;
                        bigEnemy.homing = currentHoming + (currentHoming * skillHorming);
                        bigEnemy.bornCount = playerParam.bornCount;
                        bigEnemy.exPoint = 0;
                        bigEnemy.knockBack = currentKnockBack;
                        bigEnemy.animatorName = playerParam.animator;
                    }
                    //アニメーションControllerセット
                    enemyMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + playerParam.animator)) as RuntimeAnimatorController;
                    memberFormationPoint++;
                }
            }
        }
    }

    /// <summary>
    /// ユニットロード
    /// </summary>
    void MakeTeamLoad(PlayerParamModel mainPlayer, List<PlayerParamModel> teamPlayerList, bool isOwn)
    {
        //リーダースキル発動中
        Dictionary<string, float> leaderSkill = LeaderSkill.getLeaderSkill(mainPlayer.level);
        // Leader skills come from mainPlayer.level, so the friend's side uses the friend's level
        // rather than the local player's.
        float skillAtk = leaderSkill["atk"];
        float skillDef = leaderSkill["def"];
        float skillHp = leaderSkill["hp"];
        float skillRecovery = leaderSkill["recovery"];
        float skillAtkRange = leaderSkill["atkRange"];
        float skillSpeed = leaderSkill["speed"];
        float skillDelay = leaderSkill["delay"];
        float skillHorming = leaderSkill["horming"];

        //チームスキル発動確認
        Dictionary<string, float> skillMap = TeamSkill.getTeamSkill(teamPlayerList);
        // Team skills are computed from the list passed in, so each side gets the skills of its
        // own roster.
        skillAtk += skillMap["atk"];
        skillDef += skillMap["def"];
        skillHp += skillMap["hp"];
        skillSpeed += skillMap["speed"];
        skillRecovery += skillMap["recovery"];
        skillAtkRange += skillMap["atkRange"];
        skillDelay = skillMap["delay"];
        skillHorming = skillMap["horming"];

        if (isOwn)
        {
            string playerName = mainPlayer.charName;
            int playerLevel = mainPlayer.level;
            // Only the own side sets NameText, so it shows the local player.
            NameText.GetComponent<Text>().text = playerName + " " + "Lv." + playerLevel;

            float life = mainPlayer.life;
            int atk = (int)mainPlayer.atk;
            int def = (int)mainPlayer.def;
            float speed = mainPlayer.speed / 10;
            float delay = mainPlayer.delay / 10;
            int charType = mainPlayer.charType;
            int recoveryPoint = (int)mainPlayer.recoveryPoint;
            int knockBack = mainPlayer.knockBack;

            Player2 player2 = mainPlayerObject.GetComponent<Player2>();
            player2.life = (int)(life + (life * skillHp));
            player2.maxLife = (int)(life + (life * skillHp));
            player2.atk = (int)(atk + (atk * skillAtk));
            player2.def = (int)(def + (def * skillDef));
            if (player2.def > 75)
            {
                player2.def = 75;
            }
            player2.speed = speed + (speed * skillSpeed);
            player2.delay = delay + (delay * skillDelay);
            player2.charType = charType;
            player2.recoveryPoint = (int)(recoveryPoint + (recoveryPoint * skillRecovery));
            player2.level = mainPlayer.level;
            player2.animatorName = mainPlayer.animator;
            player2.knockBack = knockBack;

            float width = 0f;
            float height = -2.5f;
            int memberFormationPoint = 0;
            for (int no = 0; no < teamPlayerList.Count; no++)
            {
                PlayerParamModel playerParam = teamPlayerList[no];

                //ユニットごとの登場数を記録
                teamPlayerNumMap.Add(playerParam.animator, playerParam.num);

                //パラメータの初期化
                int currentCharType = playerParam.charType;
                int num = playerParam.num;
                float currentLife = playerParam.life;
                float currentAtk = playerParam.atk;
                float currentDef = playerParam.def;
                float currentSpeed = playerParam.speed / 10;
                float currentDelay = playerParam.delay / 10;
                float currentRecoveryPoint = playerParam.recoveryPoint;
                float currentAtkRange = playerParam.atkRange / 10;
                float currentHoming = playerParam.homing / 10;
                int currentKnockBack = playerParam.knockBack;

                for (int i = 0; i < num; i++)
                {
                    if (memberFormationPoint != 0 && memberFormationPoint % 8 == 0)
                    {
                        height--;
                        width = 0;
                    }
                    if (memberFormationPoint % 2 == 0)
                    {
                        width = Math.Abs(width) + 1;
                    }
                    else
                    {
                        width = width * -1;
                    }
                    //Player仲間生成
                    GameObject teamMember;
                    if (playerParam.charType != 3)
                    {
                        teamMember = Instantiate(teamMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        teamMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        Player2 player3 = teamMember.GetComponent<Player2>();
                        player3.life = currentLife + (currentLife * skillHp);
                        player3.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        player3.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (player3.def > 75)
                        {
                            player3.def = 75;
                        }
                        player3.speed = currentSpeed + (currentSpeed * skillSpeed);
                        player3.delay = currentDelay + (currentDelay * skillDelay);
                        player3.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        player3.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                        player3.charType = currentCharType;
                        player3.homing = currentHoming + (currentHoming * skillHorming);
                        player3.animatorName = playerParam.animator;
                        player3.knockBack = playerParam.knockBack;
                    }
                    else
                    {
                        teamMember = Instantiate(teamBigMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        teamMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        BigPlayer bigTeam = teamMember.GetComponent<BigPlayer>();
                        bigTeam.life = currentLife + (currentLife * skillHp);
                        bigTeam.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        bigTeam.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (bigTeam.def > 75)
                        {
                            bigTeam.def = 75;
                        }
                        bigTeam.speed = currentSpeed + (currentSpeed * skillSpeed);
                        bigTeam.delay = currentDelay + (currentDelay * skillDelay);
                        bigTeam.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        bigTeam.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                        bigTeam.charType = currentCharType;
                        bigTeam.homing = currentHoming + (currentHoming * skillHorming);
                        bigTeam.bornCount = playerParam.bornCount;
                        bigTeam.animatorName = playerParam.animator;
                        bigTeam.knockBack = playerParam.knockBack;
                    }

                    //アニメーションControllerセット
                    teamMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + playerParam.animator)) as RuntimeAnimatorController;
                    memberFormationPoint++;
                }
            }
        }
        else
        {
            //ロードはライバルの船長
            float life = mainPlayer.life;
            // The friend's captain spawns as an enemy leader at (0, 5) with the friend's main
            // player stats and the Aran controller, and its troops carry readerFlg 0 and exPoint
            // 0.
            int atk = (int)mainPlayer.atk;
            int def = (int)mainPlayer.def;
            float speed = mainPlayer.speed / 10;
            float delay = mainPlayer.delay / 10;
            int charType = mainPlayer.charType;
            int recoveryPoint = (int)mainPlayer.recoveryPoint;
            int knockBack = mainPlayer.knockBack;

            //Player仲間生成
            GameObject teamMember = Instantiate(enemyMemberPrefab, new Vector3(0, 5, 0), Quaternion.identity);
            teamMember.transform.SetParent(SpritesTransform, false);
            //アニメーションControllerセット
            teamMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/Aran")) as RuntimeAnimatorController;
            //パラメータセット
            Enemy enemy2 = teamMember.GetComponent<Enemy>();
            enemy2.life = life + (life * skillHp);
            enemy2.maxLife = life + (life * skillHp);
            enemy2.atk = (int)(atk + (atk * skillAtk));
            enemy2.def = (int)(def + (def * skillDef));
            if (enemy2.def > 75)
            {
                enemy2.def = 75;
            }
            enemy2.speed = speed + (speed * skillSpeed);
            enemy2.delay = delay + (delay * skillDelay);
            enemy2.charType = charType;
            enemy2.recoveryPoint = (int)(recoveryPoint + (recoveryPoint * skillRecovery));
            enemy2.readerFlg = 1;
            enemy2.exPoint = 0;
            enemy2.knockBack = knockBack;

            int memberFormationPoint = 0;
            float width = 1f;
            float height = 3f;
            for (int no = 0; no < teamPlayerList.Count; no++)
            {
                PlayerParamModel playerParam = teamPlayerList[no];
                //パラメータの初期化
                int currentCharType = playerParam.charType;
                int num = playerParam.num;
                float currentLife = playerParam.life;
                float currentAtk = playerParam.atk;
                float currentDef = playerParam.def;
                float currentSpeed = playerParam.speed / 10;
                float currentDelay = playerParam.delay / 10;
                float currentRecoveryPoint = playerParam.recoveryPoint;
                float currentAtkRange = playerParam.atkRange / 10;
                float currentHoming = playerParam.homing / 10;
                int currentKnockBack = playerParam.knockBack;
                for (int i = 0; i < num; i++)
                {
                    if (memberFormationPoint % 8 == 0)
                    {
                        height++;
                        width = 0;
                    }
                    if (memberFormationPoint % 2 == 0)
                    {
                        width = Math.Abs(width) + 1;
                    }
                    else
                    {
                        width = width * -1;
                    }
                    //Player仲間生成
                    GameObject enemyMember;
                    if (playerParam.charType != 3)
                    {
                        enemyMember = Instantiate(enemyMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        Enemy enemy1 = enemyMember.GetComponent<Enemy>();
                        enemy1.life = currentLife + (currentLife * skillHp);
                        enemy1.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        enemy1.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (enemy1.def > 75)
                        {
                            enemy1.def = 75;
                        }
                        enemy1.speed = currentSpeed + (currentSpeed * skillSpeed);
                        enemy1.delay = currentDelay + (currentDelay * skillDelay);
                        enemy1.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        enemy1.atkRange = currentAtkRange + (currentAtkRange * skillAtkRange);
                        enemy1.charType = currentCharType;
                        enemy1.homing = currentHoming + (currentHoming * skillHorming);
                        enemy1.readerFlg = 0;
                        enemy1.exPoint = 0;
                        enemy1.knockBack = currentKnockBack;
                    }
                    else
                    {
                        enemyMember = Instantiate(enemyBigMemberPrefab, new Vector3(width, height, 0), Quaternion.identity);
                        enemyMember.transform.SetParent(SpritesTransform, false);
                        //パラメータセット
                        BigEnemy bigEnemy = enemyMember.GetComponent<BigEnemy>();
                        bigEnemy.life = currentLife + (currentLife * skillHp);
                        bigEnemy.atk = (int)currentAtk + (int)(currentAtk * skillAtk);
                        bigEnemy.def = (int)currentDef + (int)(currentDef * skillDef);
                        if (bigEnemy.def > 75)
                        {
                            bigEnemy.def = 75;
                        }
                        bigEnemy.speed = currentSpeed + (currentSpeed * skillSpeed);
                        bigEnemy.delay = currentDelay + (currentDelay * skillDelay);
                        bigEnemy.recoveryPoint = (int)currentRecoveryPoint + (int)(currentRecoveryPoint * skillRecovery);
                        bigEnemy.charType = currentCharType;
                        bigEnemy.homing = currentHoming + (currentHoming * skillHorming);
                        bigEnemy.bornCount = playerParam.bornCount;
                        bigEnemy.exPoint = 0;
                        bigEnemy.knockBack = currentKnockBack;
                        bigEnemy.animatorName = playerParam.animator;
                    }
                    //アニメーションControllerセット
                    enemyMember.GetComponent<Animator>().runtimeAnimatorController = Instantiate(Resources.Load("Animation/" + playerParam.animator)) as RuntimeAnimatorController;
                    memberFormationPoint++;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked before the isGameClear return, so Escape still reaches PushMenuButton after a
        // result, where that method's own guard rejects it.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PushMenuButton();
        }

        //勝ち決定後は何もしない
        if (isGameClear)
        {
            // After a result, counting, bars and the win/lose test stop, so neither result
            // coroutine is started again.
            return;
        }

        //タグを再取得
        ReSearchTag();

        // Unity's null comparison also treats a destroyed main player as null, leaving hp at 0.
        float hp = 0;
        if (null !=  mainPlayerObject)
        {
            hp = mainPlayerObject.GetComponent<Player2>().life;
        }
        // 本当はLifeの0判定がしたいのだが0になるタイミング取れないから
        if (hp <= 0)
        {
            // Negative life from overkill is shown as 0.
            hp = 0;
        }
        // Shows current life over initLife, for example HP 840/1150.
        HPText.GetComponent<Text>().text = "HP " + hp + "/" + initLife;

        //プレイヤー計算
        GameObject[] playerTags = GameObject.FindGameObjectsWithTag("Player");
        // Only a change in the count redraws the bar, so frames without deaths start no tween.
        if(PlayerNum != playerTags.Length)
        {
            PlayerNum = playerTags.Length;
            float per = (float)PlayerNum / (float)PlayerMaxNum;
            // A previous tween means this is a drop rather than the first count, so a death icon
            // pops at the side's marker; it is skipped on the first change from 0.
            if(null != playerBar)
            {
                //前があったら消す
                playerBar.Kill(false);
                GameObject deadImage = Instantiate(deadImagePrefab, new Vector3(0, 0, 0), Quaternion.identity);
                deadImage.transform.SetParent(PlayerArea.transform,false);
                deadImage.transform.position = playerDeadImagePosition.transform.position;
                StartCoroutine(DeadImageMove(deadImage));
            }
            // Scales the bar's x to the remaining fraction over 0.5 seconds: 3 of 12 gives 0.25.
            playerBar = HPBarImage.GetComponent<RectTransform>().DOScaleX(per, 0.5f);
            TeammateText.GetComponent<Text>().text = "TEAMMATE " + PlayerNum;
        }
        //敵計算
        GameObject[] enemyTags = GameObject.FindGameObjectsWithTag("Enemy");
        if (EnemyNum != enemyTags.Length)
        {
            EnemyNum = enemyTags.Length;
            float per = (float)EnemyNum / (float)EnemyMaxNum;
            if (null != enemyBar)
            {
                //前があったら消す
                enemyBar.Kill(false);

                GameObject deadImage = Instantiate(deadImagePrefab, new Vector3(0, 0, 0), Quaternion.identity);
                deadImage.transform.SetParent(EnemyArea.transform, false);
                deadImage.transform.position = enemyDeadImagePosition.transform.position;

                StartCoroutine(DeadImageMove(deadImage));
            }
            enemyBar = HPBar2Image.GetComponent<RectTransform>().DOScaleX(per, 0.5f);
        }

        //ゲーム勝敗判定
        if (0 == playerTags.Length)
        {
            // A wiped player side is tested first, so if both sides reach zero in the same frame
            // the battle is lost. Each result coroutine sets isGameClear before its first yield,
            // so the next Update returns early.
            MiniMapCanvas.SetActive(false);
            //負け画面表示
            StartCoroutine(ShowLoseText());
        }
        else if(0 == enemyTags.Length)
        {
            MiniMapCanvas.SetActive(false);
            //勝ち画面表示
            StartCoroutine(ShowWinText());
        }
    }

    /// <summary>
    /// Pops the icon to 1.4 over 0.1 seconds, shrinks it to 0.5 over 0.3 seconds while fading it
    /// out over 0.2 seconds, then destroys it after 0.4 seconds.
    /// </summary>
    IEnumerator DeadImageMove(GameObject obj)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(obj.transform.DOScale(new Vector3(1.4f, 1.4f, 2f), 0.1f).SetEase(Ease.Linear));
        seq.Append(obj.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.3f).SetEase(Ease.Linear));
        seq.Play().SetLoops(-100);
        
        obj.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.InCubic);
        yield return new WaitForSeconds(0.4f);
        Destroy(obj);
    }

    /// <summary>
    /// Toggles the main player's autoMode; manual mode shows the semi-auto controls and the first
    /// icon, auto mode hides them and shows the auto marker.
    /// </summary>
    public void ChangeAutoMode()
    {
        SoundManager.Instance.PlayButtonSE();
        if (mainPlayerObject.GetComponent<Player2>().autoMode)
        {
            mainPlayerObject.GetComponent<Player2>().autoMode = false;
            AutoButton.GetComponent<Image>().sprite = IconAuto[0];
            semiAutoArea.SetActive(true);
            PlayerAutoImage.SetActive(false);
        }
        else
        {
            mainPlayerObject.GetComponent<Player2>().autoMode = true;
            AutoButton.GetComponent<Image>().sprite = IconAuto[1];
            semiAutoArea.SetActive(false);
            PlayerAutoImage.SetActive(true);
        }
    }

    /// <summary>
    /// Result screen's back button: it chooses between the ending scene, the tutorial's second
    /// battle, home, the movie ad board, or the battle select or team edit scene.
    /// </summary>
    public void PushBackButton()
    {
        int adWinCount = PlayerPrefs.GetInt("adWinCount", 0);
        // Incremented locally on each press but written back only after a win, so losses do not
        // count toward the ad.
        adWinCount++;

        //勝った時だけ
        if (isWin)
        {
            PlayerPrefs.SetInt("adWinCount", adWinCount);
        }

        SoundManager.Instance.PlayButtonSE();
        // Restores normal speed, so the 3-second fade and Invoke below, which run on scaled time,
        // last 3 real seconds even after double speed.
        Time.timeScale = 1;
        //最終話は広告は出さない
        if (StageNo == 22 && isWin == true)
        {
            // Winning stage 22 fades to black over 3 seconds and loads the ending with no ad.
            StageClearArea.SetActive(false);
            blackPanel.GetComponent<Image>().DOFade(1f, 3f);
            Invoke("LoadEndRollScene", 3);
            return;
        }

        // Loaded without an Exists check, so SystemData must already be saved.
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");

        // While clearTutorialNo is at most 1, finishing stage 1 goes straight into stage 2 in the
        // story scene.
        if (systemData.clearTutorialNo <= 1 && StageNo == 1)
        {
            // チュートリアルは2戦目に
            Time.timeScale = 1;
            simulateUnitNo = 0;
            StageNo = 2;
            SceneManager.LoadScene("StoryScene");
        }
        else if (systemData.clearTutorialNo < 1)
        {
            // A player who has not finished the tutorial gets clearTutorialNo 1 and is sent home.
            systemData.clearTutorialNo = 1;
            ES2.Save<SystemModel>(systemData, "SystemData");
            SceneManager.LoadScene("HomeScene");
        }
        else
        {
            int noAdFlg = PlayerPrefs.GetInt("noAdFlg", 0);

            // The ad board appears on a win once the count passes 7: a stored 7 becomes 8 here, 7
            // < 8 holds, and the counter resets to 0. noAdFlg 1 skips it.
            if (isWin == true && 7 < adWinCount && noAdFlg == 0)
            {
                StageClearArea.SetActive(false);
                MovieInstBoard.SetActive(true);
                PlayerPrefs.SetInt("adWinCount", 0);
            }
            else
            {
                // Hides the native ad if its manager exists; a failed lookup only logs the
                // exception and navigation continues.
                try
                {
                    GameObject adMovieNativeManagerObject = GameObject.Find("AdMovieNativeManager");
                    AdMovieNativeManager adMovieNativeManager = adMovieNativeManagerObject.GetComponent<AdMovieNativeManager>();
                    adMovieNativeManager.hideNativeAd();
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }

                // Winners go to battle select and losers to team edit.
                if (isWin == true)
                {
                    SceneManager.LoadScene("BattleSelectScene");
                }
                else
                {
                    SceneManager.LoadScene("TeamEditScene");
                }
            }
        }
    }

    /// <summary>
    /// Plays the interstitial movie when online, pausing time and music first; in both cases the
    /// battle select scene is scheduled after 3 seconds.
    /// </summary>
    public void MovieInst()
    {
        MovieInstBoard.SetActive(false);
        if (CommonUtils.CheckNetWork())
        {
            Time.timeScale = 0;
            SoundManager.Instance.PauseBGM();
            GameObject adfurikunMovieInterstitialUtilityObject = GameObject.Find("AdfurikunMovieInterstitialUtility");
            AdfurikunMovieInterstitialUtility adfurikunMovieInterstitialUtility = adfurikunMovieInterstitialUtilityObject.GetComponent<AdfurikunMovieInterstitialUtility>();
            adfurikunMovieInterstitialUtility.playMovieInterstitial();
            try
            {
                GameObject adMovieNativeManagerObject = GameObject.Find("AdMovieNativeManager");
                AdMovieNativeManager adMovieNativeManager = adMovieNativeManagerObject.GetComponent<AdMovieNativeManager>();
                adMovieNativeManager.hideNativeAd();
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        Invoke("LoadBattleSelectScene", 3);
    }

    /// <summary>
    /// Called by name through Invoke from MovieInst.
    /// </summary>
    private void LoadBattleSelectScene()
    {
        SceneManager.LoadScene("BattleSelectScene");
    }

    /// <summary>
    /// Allows one reward attempt per battle: canRewardAdd and the button are both turned off before
    /// the network check, so an offline press also uses it up. When online, the game and music
    /// pause while the reward movie plays.
    /// </summary>
    public void PushReMemberButton()
    {
        if (!canRewardAdd)
        {
            return;
        }
        canRewardAdd = false;

        SoundManager.Instance.PlayButtonSE();
        GameObject.Find("ReMemberButton").GetComponent<Button>().interactable = false;
        if (CommonUtils.CheckNetWork())
        {
            Analytics.CustomEvent("動画リワード 兵士復活");
            Time.timeScale = 0;
            SoundManager.Instance.PauseBGM();
            GameObject adfurikunMovieRewardUtilityObject = GameObject.Find("AdfurikunMovieRewardUtility");
            AdfurikunMovieRewardUtility adfurikunMovieRewardUtility = adfurikunMovieRewardUtilityObject.GetComponent<AdfurikunMovieRewardUtility>();
            adfurikunMovieRewardUtility.playMovieReward();
        }
    }

    /// <summary>
    /// Advance: raises its icon to local y 50 and lowers the other two, then sets commandNo to 1.
    /// The retreat and formation handlers do the same for their own icons and numbers.
    /// </summary>
    public void PushGoCommand()
    {
        SoundManager.Instance.PlayTotugekiSE();
        IconTotsugeki.transform.DOLocalMoveY(50, 0.3f);
        IconTaikyaku.transform.DOLocalMoveY(IconTotsugekiStartPos.y + 5, 0.3f);
        IconJinkei.transform.DOLocalMoveY(IconJinkeiStartPos.y + 5, 0.3f);
        commandNo = 1;
    }

    public void PushBackCommand()
    {
        SoundManager.Instance.PlayNigeruSE();
        IconTotsugeki.transform.DOLocalMoveY(IconJinkeiStartPos.y + 5, 0.3f);
        IconTaikyaku.transform.DOLocalMoveY(50, 0.3f);
        IconJinkei.transform.DOLocalMoveY(IconJinkeiStartPos.y + 5, 0.3f);
        commandNo = 2;
    }

    public void PushFormationCommand()
    {
        SoundManager.Instance.PlayJinkeiSE();
        IconTotsugeki.transform.DOLocalMoveY(IconJinkeiStartPos.y + 5, 0.3f);
        IconTaikyaku.transform.DOLocalMoveY(IconJinkeiStartPos.y + 5, 0.3f);
        IconJinkei.transform.DOLocalMoveY(50, 0.3f);
        commandNo = 3;
    }

    /// <summary>
    /// Toggles between 1x and 2x; any scale other than 1 goes back to 1. Ignored while paused.
    /// </summary>
    public void PushPlaySpeed()
    {
        if(isStop == true){
            return;
        }
        SoundManager.Instance.PlayBaisokuSE();
        if (Time.timeScale == 1)
        {
            PlaySpeedButton.GetComponent<Image>().sprite = IconBaisoku[1];
            Time.timeScale = 2;
        }
        else
        {
            PlaySpeedButton.GetComponent<Image>().sprite = IconBaisoku[0];
            Time.timeScale = 1;
        }
    }

    public void PushMenu()
    {
    }

    List<PlayerParamModel> GetStageEnemyData(int stageNo, int endressLv)
    {
        return StageEnemyData.GetStageEnemyData(stageNo, endressLv);
    }

    /// <summary>
    /// Public entry that starts the enemy leader defeat display.
    /// </summary>
    public void ShowEnemyReaderDeadDialog()
    {
        StartCoroutine(EnemyReaderDead());
    }

    /// <summary>
    /// Swaps the enemy leader icon to its defeated image, slides the status-down text to x 0 over 3
    /// seconds and blinks it. Five yoyo loops of 0.7 seconds last 3.5 seconds and end faded, so the
    /// colour is reset to white after that wait.
    /// </summary>
    IEnumerator EnemyReaderDead()
    {
        EnemyReaderImage1.SetActive(false);
        EnemyReaderImage2.SetActive(true);
        EnemyStatusDownText.transform.DOLocalMoveX(0f, 3f);
        EnemyStatusDownText.GetComponent<Text>().DOFade(0f, 0.7f).SetEase(Ease.InCubic).SetLoops(5, LoopType.Yoyo);
        EnemyStatusDownImage.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        EnemyStatusDownText.GetComponent<Text>().color = Color.white;
        yield return null;
    }

    public void ShowPlayerReaderDeadDialog()
    {
        StartCoroutine(PlayerReaderDead());
    }

    /// <summary>
    /// Swaps the player leader icon to its defeated image and shows the status-down image; nothing
    /// is reset afterward.
    /// </summary>
    IEnumerator PlayerReaderDead()
    {
        PlayerReaderImage1.SetActive(false);
        PlayerReaderImage2.SetActive(true);
        PlayerStatusDownImage.SetActive(true);
        yield return null;
        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Win sequence: friend-battle portraits, result flags, unit count save, experience and coins,
    /// then after 1 second the clear panel, story progress and training level, saved together at
    /// the end.
    /// </summary>
    IEnumerator ShowWinText()
    {
        SoundManager.Instance.StopBGM();
        // The win sound is delayed 1.6 seconds through Invoke on the sound manager after the music
        // stops.
        SoundManager.Instance.Invoke("PlayWinSE", 1.6f);

        // Loaded before progress changes, so the gacha checks below compare against the record
        // from before this win.
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");

        //対人戦
        if (StageNo == 9999)
        {
            List<FrendData> frendDataList = ES2.LoadList<FrendData>("frendDataList");
            FrendData frendData = frendDataList[frendNo];
            winTaijinObj.SetActive(true);

            SelectedPlayerList selectedPlayerList = null;
            if (ES2.Exists("selectedPlayerList"))
            {
                selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
            }
            for (int i = 0; i < selectedPlayerList.unit3SelectedPlayerList.Count; i++)
            {
                PlayerParamModel playerParam = selectedPlayerList.unit3SelectedPlayerList[i];

                // The sheet path is the sprite name up to its last underscore: a name unitA_2
                // loads Sprites/unitA and picks the sprite named unitA_2. A name without an
                // underscore makes Substring throw, and the unit list must not be longer than
                // winTaijinCharImages.
                Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + playerParam.spriteName.Substring(0, playerParam.spriteName.LastIndexOf('_')));
                winTaijinCharImages[i].GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(playerParam.spriteName));

                winTaijinCharImages[i].SetActive(true);
            }

            winTaijinPlayerName.GetComponent<Text>().text = "WIN!! Lv." + playerData.level + " " + playerData.charName;

            for (int i = 0; i < frendData.teamPlayerList.Count; i++)
            {
                PlayerParamModel frendPlayerParam = frendData.teamPlayerList[i];
                Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + frendPlayerParam.spriteName.Substring(0, frendPlayerParam.spriteName.LastIndexOf('_')));
                winTaijinFrendCharImages[i].GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(frendPlayerParam.spriteName));
                winTaijinFrendCharImages[i].SetActive(true);
            }

            winTaijinFrendPlayerName.GetComponent<Text>().text = "LOSE!! Lv." + frendData.mainPlayer.level + " " + frendData.mainPlayer.charName;
        }

        isWin = true;
        isGameClear = true;
        winText.SetActive(true);

        // The experience bar appears only when kills earned experience; GetExp still runs, so
        // level and exp are saved either way.
        if (mainPlayerObject.GetComponent<Player2>().getExPoint > 0)
        {
            expBaseObj.SetActive(true);
        }
        else
        {
            expBaseObj.SetActive(false);
            expIconImage.SetActive(false);
        }
        //ガチャの確率変化を通知
        if (StageNo == 9 && int.Parse(systemData.clearStory) == 8)
        {
            // The notice shows only when clearing stage 9 or 15 while the saved story progress is
            // exactly one stage behind it.
            GachaKaihouText.GetComponent<Text>().text = "ガチャの確率が変化しました！";
            GachaKaihouText.SetActive(true);
        }
        else if (StageNo == 15 && int.Parse(systemData.clearStory) == 14)
        {
            GachaKaihouText.GetComponent<Text>().text = "ガチャの確率が変化しました！";
            GachaKaihouText.SetActive(true);
        }
        // Writes unit counts before the snapshot and the experience gain.
        UpdateDeadOPlayerData();
        // Snapshot taken before GetExp changes the level and stats.
        defaultPlayerData = playerData.Clone();

        // Friend battles add level + 10 on top of kill experience: a level 12 player gets 22
        // extra.
        int plusExp = 0;
        if(StageNo == 9999){
            plusExp = playerData.level + 10;
        }

        //経験値加算
        StartCoroutine(GetExp(mainPlayerObject.GetComponent<Player2>().getExPoint + plusExp, playerData.exp));

        //コイン
        coinGetArea.SetActive(true);
        coinGetText.SetActive(true);
        // Coins depend on stage, playMode and training level; 0 hides the coin area. The stored
        // total starts at 100 if never saved and is updated at once.
        int getCoin = GetCoin.CoinNum(StageNo, playMode, EndressLv);
        if (getCoin > 0)
        {
            coinGetText.GetComponent<Text>().text = "コイン" + getCoin + "枚ゲット！";
        }
        else
        {
            coinGetText.GetComponent<Text>().text = string.Empty;
            coinGetArea.SetActive(false);
        }

        //セーブ
        int coin = PlayerPrefs.GetInt("coin", 100);
        coin += getCoin;
        PlayerPrefs.SetInt("coin", coin);

        // Waits one second of scaled time before sliding in the clear panel.
        yield return new WaitForSeconds(1f);
        PanelObject.SetActive(true);
        StageClearArea.transform.DOLocalMoveY(0f, 1f);
        //クリア処理情報を更新
        if (StageNo != 0 && StageNo != 9999 && StageNo != 8888)
        {
            //ストーリーモードのみ
            if (int.Parse(systemData.clearStory) < StageNo)
            {
                // Story only: progress advances when this stage is beyond the saved highest, and
                // the record for the current playMode moves only inside that branch.
                systemData.clearStory = StageNo.ToString();
                //難易度別のクリアステージ更新
                if (playMode == 0 && int.Parse(systemData.clearEasyStory) < StageNo)
                {
                    systemData.clearEasyStory = StageNo.ToString();
                }
                if (playMode == 1 && int.Parse(systemData.clearNomalStory) < StageNo)
                {
                    systemData.clearNomalStory = StageNo.ToString();
                }
                if (playMode == 2 && int.Parse(systemData.clearHardStory) < StageNo)
                {
                    systemData.clearHardStory = StageNo.ToString();
                }
            }
        }
        // The training level rises only when the cleared level equals the saved highest and is
        // below 101, so clearing 100 saves 101 and clearing 101 saves nothing new.
        if (StageNo == 8888 && systemData.endressLv == EndressLv && EndressLv < 101)
        {
            // 最大の場合は加算しない
            systemData.endressLv = EndressLv + 1;
        }

        // One save covers story progress and the training level.
        ES2.Save<SystemModel>(systemData, "SystemData");
    }

    /// <summary>
    /// Copies teamPlayerNumMap counts into the saved owned-unit list and both saved units, matching
    /// by animator name; units not in the map keep their counts. Simulation, friend and training
    /// battles return early, so those modes never write counts.
    /// </summary>
    void UpdateDeadOPlayerData()
    {
        //シミュレートバトルはなし
        if(StageNo == 0 || StageNo == 9999 || StageNo == 8888){
            return;
        }

        // Loaded without Exists checks, so getPlayerList and selectedPlayerList must both be saved
        // for story battles.
        GetPlayerList getPlayerList = ES2.Load<GetPlayerList>("getPlayerList");
        List<PlayerParamModel> playerList = getPlayerList.getPlayerList;
        foreach (var player in playerList)
        {
            if (!teamPlayerNumMap.ContainsKey(player.animator))
            {
                continue;
            }
            int num = teamPlayerNumMap[player.animator];
            player.num = num;
        }
        ES2.Save<GetPlayerList>(getPlayerList, "getPlayerList");

        SelectedPlayerList selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");

        List<PlayerParamModel> unit1 = selectedPlayerList.unit1SelectedPlayerList;
        List<PlayerParamModel> unit2 = selectedPlayerList.unit2SelectedPlayerList;

        foreach (var player in unit1)
        {
            if (!teamPlayerNumMap.ContainsKey(player.animator))
            {
                continue;
            }
            int num = teamPlayerNumMap[player.animator];
            player.num = num;
        }
        foreach (var player in unit2)
        {
            if (!teamPlayerNumMap.ContainsKey(player.animator))
            {
                continue;
            }
            int num = teamPlayerNumMap[player.animator];
            player.num = num;
        }
        ES2.Save<SelectedPlayerList>(selectedPlayerList, "selectedPlayerList");
    }

    /// <summary>
    /// Animates the experience bar and applies level-ups. upExp is getExp / 50, so the bar fills in
    /// 50 steps of 0.02 seconds each, about one second of real time. Each level-up starts a fresh
    /// run with the leftover experience and an empty bar, then ends this run. For example,
    /// getExp 100, nowExp 20 and baseExp 50 give steps of 2; at i = 30 totalExp reaches 50, the
    /// level rises, and a new run starts with the 20 + 100 - 50 = 70 experience past the level, from 0.
    /// </summary>
    IEnumerator GetExp(int getExp,int nowExp)
    {
        // Starts from the level and experience threshold current for this run; a chained run sees
        // the level already raised.
        int level = playerData.level; 
        int baseExp = ExpTable.GetBaseExp(level);

        float totalExp = nowExp;

        float i = 0;
        // Fifty equal steps whatever the amount: 100 experience moves 2 per step.
        float upExp = getExp / 50f;
        while (true)
        {
            i += upExp;
            totalExp = nowExp + i;
            float x = bgExpObj.GetComponent<RectTransform>().sizeDelta.x;
            // Bar width is the background width times the fill ratio: a 300-wide background at 25
            // of 50 gives 150.
            float bar = x * (totalExp / baseExp) ;
            totalExpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(bar, bgExpObj.GetComponent<RectTransform>().sizeDelta.y);
            yield return new WaitForSeconds(0.02f);
            // Tested after the wait, so the final step is drawn before the loop ends.
            if (getExp <= i)
            {
                //ゲット経験値が最大になった際は抜ける
                break;
            }
            // On reaching the threshold the level-up changes playerData in memory; only the last
            // run of the chain saves it.
            if (baseExp <= totalExp)
            {
                //このレベルの経験値以上になったらレベル上げて減らす
                levelUpText.SetActive(true);
                level++;
                UpParamsMap["UpLevel"] = level.ToString();

                //プレイヤーレベルアップ
                playerData.level = level;
                playerData.exp = 0;
                string charName = playerData.charName;
                float beforeAtk = playerData.atk;
                float beforeDef = playerData.def;
                float beforeHp = playerData.life;
                float beforeSpeed = playerData.speed;
                float beforeRecoveryPoint = playerData.recoveryPoint;

                // Each stat grows only while at or under its limit before the increase, so attack
                // can end as high as 153, defence 77, speed 41 and recovery 100.5; life gains 50
                // on every level-up.
                if (beforeAtk <= 150)
                {
                    beforeAtk += 3f;
                    UpParamsMap["UpAtk"] = beforeAtk.ToString();
                    playerData.atk = beforeAtk;
                }

                if (beforeDef <= 75)
                {
                    beforeDef += 2f;
                    UpParamsMap["UpDef"] = beforeDef.ToString();
                    playerData.def = beforeDef;
                }

                beforeHp += 50f;
                UpParamsMap["UpHp"] = beforeHp.ToString();
                playerData.life = beforeHp;

                if (beforeSpeed <= 40)
                {
                    beforeSpeed += 1f;
                    UpParamsMap["UpSpeed"] = beforeSpeed.ToString();
                    playerData.speed = beforeSpeed;
                }

                if (beforeRecoveryPoint <= 100)
                {
                    beforeRecoveryPoint += 0.5f;
                    // Recovery is stored as text truncated to an integer, so 2.5 appears as 2;
                    // ShowParamUps parses it back for its comparison.
                    UpParamsMap["UpRecovery"] = ((int)beforeRecoveryPoint).ToString();
                    playerData.recoveryPoint = beforeRecoveryPoint;
                }

                //スキル覚えられたら追記
                string getSkillStr = LeaderSkill.getLeaderSkillStr(level);
                // Appends one line per newly learned leader skill, so several level-ups in one
                // result list every skill learned.
                if (getSkillStr != null  && getSkillStr != string.Empty)
                {
                    if (UpParamsMap.ContainsKey("GetSkill"))
                    {
                        UpParamsMap["GetSkill"] += getSkillStr + "を覚えた\n";
                    }
                    else
                    {
                        UpParamsMap["GetSkill"] = getSkillStr + "を覚えた\n";
                    }
                }
                ShowParamUps();

                // The leftover is all the experience held, less what the level took.
                StartCoroutine(GetExp(nowExp + getExp - baseExp, 0));
                yield break;
            }
        }

        // Only the last run of the chain reaches here, saving the level and the experience left
        // and enabling the back button.
        playerData.level = level;
        playerData.exp = (int)totalExp;
        ES2.Save<PlayerParamModel>(playerData, "playerData");

        ShowParamUps();

        // Clears the order text that BattleStart set blinking.
        meireiText.text = string.Empty;
        StartAreaBackButton.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Builds the before and after lines from defaultPlayerData and UpParamsMap; keys never set
    /// produce no line, so a stat at its limit is left out.
    /// </summary>
    void ShowParamUps()
    {
        string textLevel = string.Empty;
        string textHp = string.Empty;
        string textAtk = string.Empty;
        string textDef = string.Empty;
        string textSpeed = string.Empty;
        string textRecovery = string.Empty;
        string textSkill = string.Empty;

        Player2 myPlayer2 = mainPlayerObject.GetComponent<Player2>();

        string totalParams = string.Empty;

        if (UpParamsMap.ContainsKey("UpLevel"))
        {
            textLevel = "Lv：" + defaultPlayerData.level + "→" + UpParamsMap["UpLevel"];
            totalParams += textLevel + "\n";
        }
        if (UpParamsMap.ContainsKey("UpHp"))
        {
            textHp = "HP：" + defaultPlayerData.life + "→" + UpParamsMap["UpHp"];
            totalParams += textHp + "\n";
        }
        if (UpParamsMap.ContainsKey("UpAtk"))
        {
            textAtk = "攻撃力：" + defaultPlayerData.atk + "→" + UpParamsMap["UpAtk"];
            totalParams += textAtk + "\n";
        }
        if (UpParamsMap.ContainsKey("UpDef"))
        {
            textDef = "防御力：" + defaultPlayerData.def + "→" + UpParamsMap["UpDef"];
            totalParams += textDef + "\n";
        }
        if (UpParamsMap.ContainsKey("UpSpeed"))
        {
            textSpeed = "移動速度：" + defaultPlayerData.speed + "→" + UpParamsMap["UpSpeed"];
            totalParams += textSpeed + "\n";
        }
        if (UpParamsMap.ContainsKey("UpRecovery"))
        {
            // The recovery line is dropped when the truncated new value equals the main player's
            // in-battle recoveryPoint.
            textRecovery = "回復力：" + defaultPlayerData.recoveryPoint + "→" + UpParamsMap["UpRecovery"];
            //値が変わっていない場合は表示しない
            if (myPlayer2.recoveryPoint != int.Parse(UpParamsMap["UpRecovery"]))
            {
                totalParams += textRecovery + "\n";
            }
        }
        if (UpParamsMap.ContainsKey("GetSkill"))
        {
            textSkill = UpParamsMap["GetSkill"];
            totalParams += textSkill + "\n";
        }

        UpParamsText.GetComponent<Text>().text = totalParams;
        // The text is filled in every mode but made visible only outside friend battles.
        if (StageNo != 9999)
        {
            UpParamsText.SetActive(true);
        }
    }

    /// <summary>
    /// Writes counts every 5 seconds of scaled time so the save tracks them during a story battle;
    /// the loop ends at the first check after a result.
    /// </summary>
    IEnumerator UpdatePlayerNumData()
    {
        while (true)
        {
            //勝ち決定後は何もしない
            if (isGameClear)
            {
                break;
            }
            //ユニット数を保存データに反映
            UpdateDeadOPlayerData();
            yield return new WaitForSeconds(5);
        }
                
    }

    /// <summary>
    /// Loss sequence, also used for surrender: sets the result flag, shows the friend name in
    /// friend battles, saves unit counts, slides in the lose panel after 1 second and, after
    /// another second, shows a native ad unless noAdFlg is 1. Errors from the ad lookup are only
    /// logged.
    /// </summary>
    IEnumerator ShowLoseText()
    {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.Invoke("PlayLoseSE",1.6f);

        PanelObject.SetActive(true);
        isGameClear = true;

        if(StageNo == 9999){

            List<FrendData> frendDataList = ES2.LoadList<FrendData>("frendDataList");
            FrendData frendData = frendDataList[frendNo];

            loseTaijinText.GetComponent<Text>().text = "VS " + frendData.mainPlayer.charName;
            loseTaijinText.SetActive(true);
        }

        UpdateDeadOPlayerData();
        yield return new WaitForSeconds(1f);
        loseText.transform.DOLocalMoveY(0f, 1f);
        yield return new WaitForSeconds(1f);

        try
        {
            int noAdFlg = PlayerPrefs.GetInt("noAdFlg", 0);
            if (noAdFlg == 0)
            {
                GameObject adMovieNativeManagerObject = GameObject.Find("AdMovieNativeManager");
                AdMovieNativeManager adMovieNativeManager = adMovieNativeManagerObject.GetComponent<AdMovieNativeManager>();
                adMovieNativeManager.PlayNatvie();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

    }

    /// <summary>
    /// Refreshes the public playerObjs and enemyObjs arrays with the current tagged objects; Start
    /// and each pre-result Update call it.
    /// </summary>
    public void ReSearchTag()
    {
        //プレイヤー制御用
        playerObjs = GameObject.FindGameObjectsWithTag("Player");
        enemyObjs = GameObject.FindGameObjectsWithTag("Enemy");

        if (playerObjs == null)
        {
            playerObjs = new GameObject[] { };
        }
        if (enemyObjs == null)
        {
            enemyObjs = new GameObject[] { };
        }
    }

    /// <summary>
    /// Shows the panel at once, then after 0.8 seconds slides the start area to local y 0 over 1
    /// second.
    /// </summary>
    IEnumerator ViewStartAreaView()
    {
        PanelObject.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        StartArea.transform.DOLocalMoveY(0f, 1f);
    }

    /// <summary>
    /// Fills the start screen: a title per mode (simulation, friend name, training level or stage
    /// number), then leader skills for the level and team skills for the same unit the team
    /// builders used.
    /// </summary>
    void StartAreaView(int level)
    {

        if (StageNo == 0)
        {
            StoryText.GetComponent<Text>().text = "戦闘訓練";
        }
        else if (StageNo == 9999)
        {
            List<FrendData> frendDataList = ES2.LoadList<FrendData>("frendDataList");
            FrendData frendData = frendDataList[frendNo];
            StoryText.GetComponent<Text>().text = "対人戦\nVS " + frendData.mainPlayer.charName;
        }
        else if(StageNo == 8888){
            SystemModel systemData = ES2.Load<SystemModel>("SystemData");
            StoryText.GetComponent<Text>().text = "訓練.Lv" + EndressLv;
        }
        else
        {
            StoryText.GetComponent<Text>().text = StageNo + "章";
        }

        Text text = SkillDetailText.GetComponent<Text>();
        text.text = string.Empty;

        // The leader header is added only when a skill exists; each skill goes on its own bulleted
        // line.
        List<string> leaderSkillList = LeaderSkill.findLeaderSkillStr(level);
        if (leaderSkillList.Count > 0)
        {
            SkillText.SetActive(true);
            text.text += "リーダースキル：";
        }

        for (int j = 0; j < leaderSkillList.Count; j++)
        {
            string skillName = leaderSkillList[j];
            text.text += "\n・" + skillName;
        }

        SelectedPlayerList selectedPlayerList = null;
        if (ES2.Exists("selectedPlayerList"))
        {
            selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        }
        List<PlayerParamModel> teamPlayerList = new List<PlayerParamModel>();
        if(StageNo == 0){
            if(simulateUnitNo == 1){
                teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
            }
            else{
                teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
            }
        }
        else if(StageNo == 9999){
            teamPlayerList = selectedPlayerList.unit3SelectedPlayerList;
        }
        else{
            if(selectedPlayerList.selectUnitNo == 1){
                teamPlayerList = selectedPlayerList.unit1SelectedPlayerList;
            }
            else{
                teamPlayerList = selectedPlayerList.unit2SelectedPlayerList;
            }
        }

        List<string> teamSkillList = TeamSkill.getTeamSkillStr(teamPlayerList);
        if (teamSkillList.Count > 0)
        {
            // A blank line separates the two sections only when leader text comes first.
            if (text.text != string.Empty)
            {
                text.text += "\n\n";
            }
            text.text += "チームスキル：";
            TeamSkillIcon.SetActive(true);
        }
        for (int j = 0; j < teamSkillList.Count; j++)
        {
            string skillName = teamSkillList[j];
            text.text += "\n・" + skillName;
        }

        // When neither list produced text, a placeholder is shown instead of an empty box.
        if(text.text == string.Empty){
            text.text = "なし";
        }
    }

    /// <summary>
    /// Start button: hides the overlays and shows the mini-map; play begins only when BattleStart
    /// finishes.
    /// </summary>
    public void PushBattleStart()
    {
        SoundManager.Instance.PlayButtonSE();
        PanelObject.SetActive(false);
        StartArea.SetActive(false);
        MiniMapCanvas.SetActive(true);
        StartCoroutine(BattleStart());
    }

    IEnumerator BattleStart()
    {
        // The order text blinks with an endless yoyo fade of 0.5 seconds per half cycle.
        meireiText.DOFade(0f, 0.5f).SetEase(Ease.InCubic).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(0.5f);
        // カメラ移動
        GameObject camera = GameObject.Find("Main Camera");
        // Moves the camera to one unit below the main player at z -10 over 1 second; the
        // 1.2-second wait lets it arrive before isPlay turns on.
        camera.transform.DOLocalMove(new Vector3(mainPlayerObject.transform.position.x, mainPlayerObject.transform.position.y - 1f, -10f), 1f);
        yield return new WaitForSeconds(1.2f);
        isPlay = true;
    }

    //一時停止
    public void PushMenuButton()
    {
        //読込中が一時停止できてしまう対策
        if (!isPlay || isGameClear || Time.timeScale == 0)
        {
            // Pausing is refused before BattleStart ends, after a result, and while time is
            // already stopped by an ad or the menu.
            return;
        }

        SoundManager.Instance.PlayButtonSE();
        // Saves 1 or 2 so resuming keeps the chosen speed.
        TimeScale = Time.timeScale;
        PanelObject.SetActive(true);
        MiniMapCanvas.SetActive(false);
        isStop = true;
        Time.timeScale = 0;
        MenuDialog.SetActive(true);
    }

    /// <summary>
    /// Undoes PushMenuButton: restores the saved scale and clears isStop so the speed button works
    /// again.
    /// </summary>
    public void PushRestartButton()
    {
        SoundManager.Instance.PlayButtonSE();
        MiniMapCanvas.SetActive(true);
        isStop = false;
        Time.timeScale = TimeScale;
        MenuDialog.SetActive(false);
        PanelObject.SetActive(false);
    }

    /// <summary>
    /// Each press hides the current tutorial page and shows the next; the sixth press closes the
    /// tutorial and opens the start screen, and later presses only raise the counter.
    /// </summary>
    public void tutrialButton()
    {
        SoundManager.Instance.PlayButtonSE();
        if (turialButtonCount == 0)
        {
            buttonDetail0.SetActive(false);
            buttonDetail1.SetActive(true);
        }
        else if (turialButtonCount == 1)
        {
            buttonDetail1.SetActive(false);
            buttonDetail2.SetActive(true);
        }
        else if (turialButtonCount == 2)
        {
            buttonDetail2.SetActive(false);
            buttonDetail3.SetActive(true);
        }
        else if (turialButtonCount == 3)
        {
            buttonDetail3.SetActive(false);
            buttonDetail4.SetActive(true);
        }
        else if (turialButtonCount == 4)
        {
            buttonDetail4.SetActive(false);
            buttonDetail5.SetActive(true);
        }
        else if (turialButtonCount == 5)
        {
            buttonDetail5.SetActive(false);
            tutrialCanvas.SetActive(false);
            PanelObject.SetActive(false);
            StartCoroutine(ViewStartAreaView());
            StartAreaView(playerData.level);
        }
        turialButtonCount++;
    }

    /// <summary>
    /// Shares a victory message naming the friend's main player through the ShareController on this
    /// object; frendNo must index the saved list.
    /// </summary>
    public void PushShare()
    {
        SoundManager.Instance.PlayButtonSE();
        List<FrendData> frendDataList = ES2.LoadList<FrendData>("frendDataList");
        FrendData frendData = frendDataList[frendNo];

        string text = frendData.mainPlayer.charName + "さんに勝利したよ！";

        gameObject.GetComponent<ShareController>().Share(text, true);
    }

    /// <summary>
    /// Called by name from PushBackButton's Invoke.
    /// </summary>
    private void LoadEndRollScene()
    {
        SceneManager.LoadScene("EndRollScene");
    }

    /// <summary>
    /// Surrender: sets isGameClear first so Update stops checking, closes the menu and restores
    /// scale 1, because the menu left time at 0 and ShowLoseText waits in scaled seconds.
    /// </summary>
    public void PushKousanButton()
    {
        isGameClear = true;
        MenuDialog.SetActive(false);
        Time.timeScale = 1;
        StartCoroutine(ShowLoseText());
    }
}
