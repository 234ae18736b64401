/*
 * Runs the battle selection screen. Awake reads saved system data and the three-unit team from ES2
 * to unlock story buttons, show the endless level, draw team portraits and total the team power.
 * Button handlers open and close the friend and endless panels. Each battle start sets static
 * MainManager fields (StageNo, simulateUnitNo, EndressLv or frendNo) and Time.timeScale before
 * loading the next scene. A friend battle needs PushSelectFrendButton first, since it stores the
 * frendNo that FrendBattleOKButton passes on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class BattleSelectManager : MonoBehaviour {

    public GameObject PanelObject;
    public GameObject FrendsSelectArea;
    public GameObject FrendBattleArea;
    public GameObject FreadBattleStartText;
    public GameObject FrendDataButton1;
    public GameObject FrendDataButton2;
    public GameObject FrendDataButton3;
    public GameObject FrendDataButton4;
    public GameObject FrendDataButton5;
    public GameObject ChangeButton;
    public GameObject[] StoryButtons;

    public GameObject endressBattleArea;
    public GameObject endressButtonText;
    public GameObject endressButtonText2;
    /// <summary>
    /// Endless level chosen for the next run; starts at the saved highest level and moves between 1
    /// and that level.
    /// </summary>
    int EndressLv;

    public GameObject LoadImage;

    public ScrollRect ScrollRect;

    public GameObject[] unit3CharSlots; 

    public GameObject TeamPowerText;


    void Awake() {
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");

        endressButtonText.GetComponent<Text>().text = "Lv." + systemModel.endressLv;
        endressButtonText2.GetComponent<Text>().text = "Lv." + systemModel.endressLv;
        EndressLv = systemModel.endressLv;

       
        
        try{
            // Unlocks buttons 0 through clearStory, so "2" shows three; a non-numeric value or an
            // index past the array throws, and the empty catch leaves already shown buttons as
            // they are.
            for (int i = 0; i < int.Parse(systemModel.clearStory) + 1; i++)
            {
                StoryButtons[i].SetActive(true);
            }
        }catch(System.Exception){}


        //３体キャラの表示
        SelectedPlayerList selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        List<PlayerParamModel> unit3 = selectedPlayerList.unit3SelectedPlayerList;

        for (int j = 0; j < unit3.Count; j++)
        {
            // spriteName is a sheet name plus a suffix after the last underscore: "knight_3" loads
            // every sprite under "Sprites/knight" and picks the one named exactly "knight_3". Slot
            // j follows team index j.
            var sprites = Resources.LoadAll<Sprite>("Sprites/" + unit3[j].spriteName.Substring(0, unit3[j].spriteName.LastIndexOf('_')));
            unit3CharSlots[j].GetComponent<Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(unit3[j].spriteName));
        }


        PlayerParamModel param = ES2.Load<PlayerParamModel>("playerData");

        TeamPowerText.GetComponent<Text>().text = (teamPowerPoint(param, unit3)).ToString();

    }

    int teamPowerPoint (PlayerParamModel mainPlayer , List<PlayerParamModel> teamPlayerList ){

        float power = 0;
         // Each player adds life + ((atk + def) / delay) * num, main player first. Example: life
         // 100, atk 20, def 10, delay 2, num 3 gives 100 + 15 * 3 = 145; the float sum is
         // truncated by the int cast.
         power += (mainPlayer.life + ((mainPlayer.atk + mainPlayer.def) / mainPlayer.delay) * mainPlayer.num);

        foreach(PlayerParamModel player in teamPlayerList){
            power += (player.life + ((player.atk + player.def) / player.delay) * player.num);
        }

        return (int)power;
    }

    void Start() {

        SoundManager.Instance.PlayHomeBGM();

        // 0 puts the vertical scroll at the bottom of its content.
        ScrollRect.verticalNormalizedPosition = 0f;
    }

    void Update() {
            // Escape also reports the Android back button, so either returns to HomeScene.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                SceneManager.LoadScene("HomeScene");
            }
    }


    void LoadFrends(){

        // The change button is disabled before the request and passed to GetFrendsData along with
        // the five friend buttons.
        ChangeButton.GetComponent<Button>().interactable = false;
        new NCMBService().GetFrendsData(FrendDataButton1 , FrendDataButton2 , FrendDataButton3 , FrendDataButton4 , FrendDataButton5 , ChangeButton);
    }

    public void PushStory(int stageNo){
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        // Time.timeScale persists across scene loads, so it is set to 1 before leaving.
        Time.timeScale = 1;
        MainManager.simulateUnitNo = 0;

        MainManager.StageNo = stageNo;
        // Stage 1 loads BattleScene directly; every other stage goes through StoryScene.
        if(stageNo == 1){
            SceneManager.LoadScene("BattleScene");
        }else{
            SceneManager.LoadScene("StoryScene");
        }
    }

    public void PushFrendBattleButton(){
        SoundManager.Instance.PlayButtonSE();
        LoadFrends();
        //フレンドバトルボタン
        FrendsSelectArea.SetActive(true);
        PanelObject.SetActive(true);
    }

    public void ChallengeBattleButton (){

    }

    public void FrendSelectCloseButton (){
        //フレンド選択画面
        SoundManager.Instance.PlayButtonSE();
        FrendsSelectArea.SetActive(false);
        PanelObject.SetActive(false);
    }

    public void FrendReloadButton (){
        //フレンド選択画面リロードボタン
        SoundManager.Instance.PlayButtonSE();
        ChangeButton.GetComponent<Button>().interactable = false;
        new NCMBService().GetFrendsData(FrendDataButton1 , FrendDataButton2 , FrendDataButton3 , FrendDataButton4 , FrendDataButton5 , ChangeButton);
    }

    public void OpenEndressBattleBoardButton(){
        SoundManager.Instance.PlayButtonSE();
        endressBattleArea.SetActive(true);
    }

    public void CloseEndressBattleBoardButton(){        
        SoundManager.Instance.PlayButtonSE();
        endressBattleArea.SetActive(false);
    }

    public void EndressBattleButton(){        
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        Time.timeScale = 1;
        MainManager.simulateUnitNo = 0;
        // The endless path uses StageNo 8888 and carries the chosen EndressLv; the friend path
        // below uses 9999.
        MainManager.StageNo = 8888;
        MainManager.EndressLv = EndressLv;
        SceneManager.LoadScene("BattleScene");
    }

    public void FrendBattleOKButton(){
        //フレンド戦へ
        SoundManager.Instance.PlayButtonSE();
        LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        Time.timeScale = 1;
        MainManager.simulateUnitNo = 0;
        MainManager.StageNo = 9999;
        // frendNo is the index stored by PushSelectFrendButton; if no friend was picked it is
        // still 0.
        MainManager.frendNo = frendNo;
        SceneManager.LoadScene("BattleScene");

    }

    public void FrendBattleCancelButton(){
        SoundManager.Instance.PlayButtonSE();
        FrendBattleArea.SetActive(false);
        FrendsSelectArea.SetActive(true);
    }

    /// <summary>
    /// Index into the saved "frendDataList", set when a friend is picked and read by
    /// FrendBattleOKButton.
    /// </summary>
    int frendNo;

    public void PushSelectFrendButton(int no ){
        //フレンドクリック

        SoundManager.Instance.PlayButtonSE();
        frendNo = no;
        //フレンド表示
        List<FrendData> frendsDatas = ES2.LoadList<FrendData>("frendDataList");
        string frendName = frendsDatas[frendNo].mainPlayer.charName;

        FreadBattleStartText.GetComponent<Text>().text = frendName;

        FrendBattleArea.SetActive(true);
        FrendsSelectArea.SetActive(false);

        // Only children named SelectChar1 to SelectChar5 change: slot n shows team member n-1 on
        // the Image two levels down, or the "Sprites/Skelton" placeholder when the team is
        // shorter. Example: a team of 3 fills slots 1 to 3 and shows the placeholder in 4 and 5.
        for(int i = 0; i < FrendBattleArea.transform.childCount; i++){

            FrendData frendData = frendsDatas[frendNo];

            GameObject obj = FrendBattleArea.transform.GetChild(i).gameObject;

            if(obj.name == "SelectChar1"){
                if(1 <= frendData.teamPlayerList.Count){
                    var sprites = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[0].spriteName.Substring(0, frendData.teamPlayerList[0].spriteName.LastIndexOf('_')));
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(frendData.teamPlayerList[0].spriteName));
                }else{
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }

            else if(obj.name == "SelectChar2"){
                if(2 <= frendData.teamPlayerList.Count){
                    var sprites = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[1].spriteName.Substring(0, frendData.teamPlayerList[1].spriteName.LastIndexOf('_')));
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(frendData.teamPlayerList[1].spriteName));
                }else{
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }

            else if(obj.name == "SelectChar3"){
                if(3 <= frendData.teamPlayerList.Count){
                    var sprites = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[2].spriteName.Substring(0, frendData.teamPlayerList[2].spriteName.LastIndexOf('_')));
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(frendData.teamPlayerList[2].spriteName));
                }else{
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }

            else if(obj.name == "SelectChar4"){
                if(4 <= frendData.teamPlayerList.Count){
                    var sprites = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[3].spriteName.Substring(0, frendData.teamPlayerList[3].spriteName.LastIndexOf('_')));
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(frendData.teamPlayerList[3].spriteName));
                }else{
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }

            else if(obj.name == "SelectChar5"){
                if(5 <= frendData.teamPlayerList.Count){
                    var sprites = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[4].spriteName.Substring(0, frendData.teamPlayerList[4].spriteName.LastIndexOf('_')));
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(frendData.teamPlayerList[4].spriteName));
                }else{
                    obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }
        }
    }

    public void PushEndressLvUpButton () {
        SoundManager.Instance.PlayButtonSE();

        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");

        // Raising stops at the saved highest level; only endressButtonText2 is updated, while
        // endressButtonText keeps showing the saved level.
        if(EndressLv < systemModel.endressLv){
            EndressLv += 1;
            endressButtonText2.GetComponent<Text>().text = "Lv." + EndressLv;
        }

    }

    public void PushEndressLvDownButton () {
        SoundManager.Instance.PlayButtonSE();

        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");

        // Lowering stops at 1.
        if (1 < EndressLv)
        {
            EndressLv -= 1;
            endressButtonText2.GetComponent<Text>().text = "Lv." + EndressLv;
        }
    }



}
