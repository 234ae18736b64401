/*
 * Drives a team-editing scene. It lists every owned card saved under "getPlayerList", shows one
 * chosen card's stats, and edits three team lists saved together under "selectedPlayerList"; the
 * third list is a versus unit that is also sent out through NCMBService after each change.
 * ViewSelectPlayer stores the chosen card in StatusSelectCharParamModel, and the add, remove and
 * discard handlers act on it for the unit held in selectUnitNoVal. Each edit loads from ES2,
 * changes a list, saves, destroys the row under SelectData and calls ViewSelectChar.
 * ViewSelectChar redraws the row and then calls SelectCardMark to re-mark team members in the card
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TeamEditManager : MonoBehaviour
{
    public GameObject LoadImage;

    /// <summary>
    /// Row card prefab; ViewSelectChar instantiates one under SelectData for each member of the
    /// unit being edited.
    /// </summary>
    public GameObject TeamCardPrefab;

    public GameObject SortTextObj;

    public GameObject CardArea;

    public GameObject SelectedFrameArea;

    /// <summary>
    /// List node prefab whose direct children are card slots; ViewTeamCard fills one slot per owned
    /// card.
    /// </summary>
    public GameObject CardNodePrefab;

    /// <summary>
    /// Parent of the list nodes built by ViewTeamCard.
    /// </summary>
    public GameObject Content;

    /// <summary>
    /// Mark placed by SelectCardMark on each list card whose card is in the current unit.
    /// </summary>
    public GameObject SelectCardMarkPrefab;

    public GameObject StatusNameText;

    public GameObject StatusText;

    public GameObject StatusCharImage;
    //選択カードのパラメータモデル
    PlayerParamModel StatusSelectCharParamModel;

    /// <summary>
    /// Parent of the row cards; its children are destroyed before every ViewSelectChar call so the
    /// row is not drawn twice.
    /// </summary>
    public GameObject SelectData;

    public GameObject SelectUnitNo;

    public GameObject SelectCharPosition;

    /// <summary>
    /// True until ViewSelectChar first runs. That first run is the only one that copies the saved
    /// selectUnitNo into selectUnitNoVal, so later redraws keep the unit the buttons have picked.
    /// </summary>
    bool initViewFlg = true;
    /// <summary>
    /// Unit being edited. 1 and 2 are normal units, and any other value (3 in practice) selects the
    /// versus list unit3SelectedPlayerList.
    /// </summary>
    int selectUnitNoVal;

    /// <summary>
    /// Shown by ViewSelectChar while slot 4 is locked in SystemData; nothing in this class hides it
    /// again. TeamSlot5Area works the same for slot 5.
    /// </summary>
    public GameObject TeamSlot4Area;
    
    public GameObject TeamSlot5Area;

    public GameObject TutrialImage;
    public GameObject TutrialImage2;

    public GameObject MessageArea;
    public GameObject MessageArea2;
    public GameObject MessageArea3;
    

    public GameObject RemoveDialog;

    public GameObject AddCardSlotDialog;

    public GameObject PanelObject;

    /// <summary>
    /// Its children are destroyed before the list is rebuilt in PushSort and DoRemoveButton.
    /// </summary>
    public GameObject ScrollContent;

    public GameObject SinulateDialog;

    /// <summary>
    /// Flipped on every PushSort call before sorting, so any sort press reverses the direction of
    /// the previous one, even when the key changes.
    /// </summary>
    bool sortDown = false;
    /// <summary>
    /// チュートリアルバトルボタン
    /// </summary>
    public GameObject TutrialBattleButton;

    public GameObject TutrialSelectInButton;

    public GameObject SlotNumText;

    public GameObject Unit1Button;

    public GameObject Unit2Button;

    public GameObject SelectUnitFrame;

    //戦力に入れるエフェクト
    GameObject EasyTeamIn;
    //戦力から外すエフェクト
    GameObject EasyTeamOut;
    //戦力から外すエフェクト2
    GameObject EasyTeamOut2;

    public GameObject RemoveCommentDialog;

    public GameObject RemoveCharImage;

    public GameObject RemoveCommnet;

    public GameObject CardNumText;
    //除外確認画像
    public GameObject RemoveSelectCharImage;
    //チュートリアル
    int tutrialTap = 0;
    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlayHomeBGM();

        // GameObject.Find only returns active objects, so these effect objects must be active when
        // Start runs. Afterwards they are reparented and moved rather than shown or hidden.
        EasyTeamIn = GameObject.Find("EasySelectIn");
        EasyTeamOut = GameObject.Find("EasySelectOut");
        EasyTeamOut2  = GameObject.Find("EasySelectOut2");

        Image image = GameObject.Find("EasySelectInButton").GetComponent<Image>();
        // Makes each effect button blink: alpha fades to 0 over 0.5 seconds and back without end,
        // since -1 loops with Yoyo repeats forever.
        image.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);

        Image image2 = GameObject.Find("EasySelectOutButton").GetComponent<Image>();
        image2.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);

        Image image3 = GameObject.Find("EasySelectOut2Button").GetComponent<Image>();
        image3.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);

        // On a first visit an empty owned-card list is saved, so the loads in PushSort,
        // ViewTeamCard and ViewCardNum find the key.
        if (!ES2.Exists("getPlayerList"))
        {
            GetPlayerList getPlayerList = new GetPlayerList();
            List<PlayerParamModel> getPlayerListModel = new List<PlayerParamModel>();
            getPlayerList.getPlayerList = getPlayerListModel;
            ES2.Save(getPlayerList, "getPlayerList");
        }
        // プレイヤー表示
        PushSort(1);
        // 選択キャラ表示
        ViewSelectChar();
        // Below tutorial step 3 the intro overlay is shown; tutrialPush raises the step to 3 on
        // the first tap.
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");

        if (systemModel.clearTutorialNo < 3)
        {
            TutrialImage.SetActive(true);
            TutrialImage2.SetActive(true);
            MessageArea.SetActive(true);
            TutrialSelectInButton.SetActive(true);
        }
        // The key exists here because ViewSelectChar, reached through PushSort above, saves a
        // default when none exists. ChangeSelectUnit then clears and redraws the row for the saved
        // unit.
        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        ChangeSelectUnit(selectedPlayerListDate.selectUnitNo);
        
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports the Android back button as Escape, so this handles it as well.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScene");
        }
    }

    /// <summary>
    /// TeamCardをすべて表示
    /// </summary>
    private void ViewTeamCard()
    {
        // Players are drawn in the order saved in the list, which is the order PushSort last
        // saved. The outer for has no increment of its own: i advances once per slot at the end of
        // the j loop. So a node with three slots shows three consecutive players.
        GetPlayerList getPlayerList = ES2.Load<GetPlayerList>("getPlayerList");
        // プレイヤー情報生成
        for(int i = 0; i < getPlayerList.getPlayerList.Count; )
        {
            GameObject nodeObj = Instantiate(CardNodePrefab);
            nodeObj.transform.SetParent(Content.transform, false);
            Transform child = nodeObj.transform;
            for(int j = 0; j < child.childCount; j++)
            {
                for(int k = 0; k < child.GetChild(j).transform.childCount; k++)
                {
                    // Inside a slot, each grandchild is filled according to its name; names not
                    // tested here are left alone.
                    GameObject textObj = child.GetChild(j).transform.GetChild(k).gameObject;
                    
                    if(textObj.name == "BgImage"){
                    }else if(textObj.name == "CharImage")
                    {
                        // spriteName has the form "sheet_frame": the part before the last
                        // underscore names a sheet under Resources/Sprites, and the full name
                        // picks the sprite. So "knight_2" loads sheet "knight" and takes sprite
                        // "knight_2". With no underscore, LastIndexOf returns -1 and Substring
                        // throws. Array.Find gives null when no sprite matches.
                        string spriteName = getPlayerList.getPlayerList[i].spriteName.Substring(0,getPlayerList.getPlayerList[i].spriteName.LastIndexOf('_'));
                        Sprite[] charListTexture = Resources.LoadAll<Sprite>("Sprites/" + spriteName);
                        textObj.GetComponent<Image>().sprite 
                        = Array.Find(charListTexture, sprite => sprite.name.Equals(getPlayerList.getPlayerList[i].spriteName));
                    }else if(textObj.name == "NameText")
                    {
                        textObj.GetComponent<Text>().text = getPlayerList.getPlayerList[i].charName;
                    }else if(textObj.name == "StarText")
                    {
                        string star = string.Empty;
                        // One star per rarity point; a rare of 0 or less leaves the text empty.
                        for(int starNum = 0; starNum < getPlayerList.getPlayerList[i].rare;starNum++){
                            star += "★";
                        }
                        textObj.GetComponent<Text>().text = star;
                    }else if(textObj.name == "BatsuImage")
                    {
                        // The cross mark is only switched on, for a count of 0; each fresh prefab
                        // instance supplies the starting state.
                        if(getPlayerList.getPlayerList[i].num == 0){
                            textObj.SetActive(true); 
                        }
                    }else if(textObj.name == "NumText")
                    {
                        textObj.GetComponent<Text>().text = getPlayerList.getPlayerList[i].num.ToString();
                    }else if(textObj.name == "CharTypeImage")
                    {
                        // The icon path appends charType to "miniType0", so charType 2 loads
                        // "Sprites/miniType02"; a missing resource makes the "as Sprite" cast give
                        // null.
                        textObj.GetComponent<Image>().sprite = Resources.Load("Sprites/miniType0" + getPlayerList.getPlayerList[i].charType, typeof(Sprite)) as Sprite;
                    }
                    // Once i has reached the end of the list, the rest of that slot is not
                    // activated and gets no CharId. Slots in the last node past the final player
                    // are therefore not switched on here.
                    if (getPlayerList.getPlayerList.Count <= i)
                    {
                        break;
                    }
                    // 文字を生成
                    child.GetChild(j).gameObject.SetActive(true);
                    // CharId links the list card to the owned card's uniquId. SelectCardMark and
                    // the add and remove handlers find list cards by this value together with the
                    // "SelectCard" tag.
                    child.GetChild(j).gameObject.GetComponent<TeamCard>().CharId = getPlayerList.getPlayerList[i].uniquId;
                    // Only the card of the first player in list order gets TouchTeamCard, called
                    // once per grandchild of its slot.
                    if(i == 0){
                        child.GetChild(j).gameObject.GetComponent<TeamCard>().TouchTeamCard();   
                    }
                }
                i++;
            }
            

        }
        // 最後に説明文用生産
        GameObject nodeObj2 = Instantiate(CardNodePrefab);
        nodeObj2.transform.SetParent(Content.transform, false);
    }
    /// <summary>
    /// 選択したプレイヤーを表示
    /// </summary>
    /// <param name="playerParamModel">表示するプレイヤーのパラメータ</param>
    public void ViewSelectPlayer(PlayerParamModel playerParamModel)
    {
        // Fills the status panel for one card and, at the end, keeps the model in
        // StatusSelectCharParamModel, which the add, remove and mark code then uses.
        String statusText = string.Empty;
        String star = string.Empty;
        for (int i = 0; i < playerParamModel.rare; i++){
            star += "★";
        }
        
        // Both branches start with the star row. A merged card shows its count after the name, so
        // MergeCount 2 gives "name(+2)"; 0 shows the name alone.
        if(playerParamModel.MergeCount == 0)
        {
            StatusNameText.GetComponent<Text>().text = star + "\n";
            StatusNameText.GetComponent<Text>().text +=  playerParamModel.charName + "\n";    
        }else
        {
            StatusNameText.GetComponent<Text>().text = star + "\n";
            StatusNameText.GetComponent<Text>().text += playerParamModel.charName + "(+" + playerParamModel.MergeCount + ")\n";  
        
        }


        
        statusText += "HP：" + playerParamModel.life + "\n";
        statusText += "攻撃力：" + playerParamModel.atk + "\n";
        statusText += "防御力：" + playerParamModel.def + "\n";
        statusText += "移動速度：" + playerParamModel.speed + "\n";
        statusText += "攻撃間隔：" + playerParamModel.delay + "\n";
        statusText += "攻撃範囲：" + playerParamModel.atkRange + "\n";
        statusText += "回復力：" + playerParamModel.recoveryPoint + "\n";
        statusText += "魔法追尾：" + playerParamModel.homing + "\n";
        statusText += "人数：" + playerParamModel.num + "\n";
        
        // Only charType 3 gets the hatch-time line.
        if(playerParamModel.charType == 3)
        {
            statusText += "孵化時間：" + playerParamModel.bornCount + "\n";
        }

        StatusText.GetComponent<Text>().text = statusText;

        // Same sheet-then-sprite lookup as in the card list.
        string spriteName = playerParamModel.spriteName.Substring(0,playerParamModel.spriteName.LastIndexOf('_'));
        Sprite[] charListTexture = Resources.LoadAll<Sprite>("Sprites/" + spriteName);
        StatusCharImage.GetComponent<Image>().sprite 
        = Array.Find(charListTexture, sprite => sprite.name.Equals(playerParamModel.spriteName));
        StatusSelectCharParamModel = playerParamModel;
    }
    /// <summary>
    /// 選択キャラ表示
    /// </summary>
    public void ViewSelectChar()
    {
        // 選択しているモブのパラメータリスト
        List<PlayerParamModel> playerList;
        // カードナンバー
        ViewCardNum();
        // ViewCardNum above refreshes the owned-card counter first; then the teams are loaded, or
        // created on a first visit.
        SelectedPlayerList selectedPlayerListDate;
        // When no team save exists, one is created with three empty lists and unit 1, then saved
        // at once, so every later load of "selectedPlayerList" in this class finds it.
        if(ES2.Exists("selectedPlayerList")){
            selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
            
            if(initViewFlg){
                selectUnitNoVal = selectedPlayerListDate.selectUnitNo;
            }
            
		    initViewFlg = false;
        }
        else{
            selectedPlayerListDate = new SelectedPlayerList();
            // 初期値
            selectedPlayerListDate.selectUnitNo = 1;

            List<PlayerParamModel> unit1params = new List<PlayerParamModel>();
            List<PlayerParamModel> unit2params = new List<PlayerParamModel>();
            List<PlayerParamModel> unit3params = new List<PlayerParamModel>();
            selectedPlayerListDate.unit1SelectedPlayerList = unit1params;
            selectedPlayerListDate.unit2SelectedPlayerList = unit2params;
            selectedPlayerListDate.unit3SelectedPlayerList = unit3params;

            ES2.Save(selectedPlayerListDate, "selectedPlayerList");
            selectUnitNoVal = 1;
            initViewFlg = false;
        }
        // Any unit number other than 1 or 2 falls to the versus list; every handler here that
        // reads selectUnitNoVal uses the same three-way choice.
        if(selectUnitNoVal == 1){
            playerList = selectedPlayerListDate.unit1SelectedPlayerList;
        }
        else if(selectUnitNoVal == 2)
        {
            playerList = selectedPlayerListDate.unit2SelectedPlayerList;
        }else
        {
            playerList = selectedPlayerListDate.unit3SelectedPlayerList;
        }
        //ユニットナンバー
        if(selectUnitNoVal == 3)
        {
            SelectUnitNo.GetComponent<Text>().text = "対人戦ユニット";
        }else{
            SelectUnitNo.GetComponent<Text>().text = "ユニット" + selectUnitNoVal;
        }
        // The label gains a power value from teamPowerPoint over the player's own "playerData"
        // plus the unit's members, giving text like "ユニット1（戦闘力：345）".
        PlayerParamModel playerDate = ES2.Load<PlayerParamModel>("playerData");
        SelectUnitNo.GetComponent<Text>().text += "（戦闘力：" + teamPowerPoint(playerDate,playerList)+ "）";
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        // Capacity shown is 5 when slot 5 is unlocked, else 4 when slot 4 is, else 3. Slot 5 is
        // tested first, so it yields 5 even if slot 4 is locked. Two members with only slot 4
        // unlocked show "Slot:2/4".
        int maxNum = 0;
        if(systemData.teamCardSlot5){
            maxNum = 5;
        }else if(systemData.teamCardSlot4){
            maxNum = 4;
        }else{  
            maxNum = 3;
        }
        if(!systemData.teamCardSlot5){
            // 開放していない場合には枠を表示
            TeamSlot5Area.SetActive(true);
        }
        if(!systemData.teamCardSlot4){
            TeamSlot4Area.SetActive(true);
        }
        SlotNumText.GetComponent<Text>().text = "Slot:" + playerList.Count + "/" + maxNum;
        //中身のあるプレイヤーを表示
        float textPositionX = SelectCharPosition.transform.localPosition.x;
        float textPositionY = SelectCharPosition.transform.localPosition.y;

        for(int i = 0; i < playerList.Count;i++)
        {
            GameObject TeamCardObj = Instantiate(TeamCardPrefab);
            // This is set before SetParent with worldPositionStays false, so these values become
            // the card's local position inside SelectData.
            TeamCardObj.transform.localPosition = new Vector3(textPositionX,textPositionY, 0);
            TeamCardObj.transform.SetParent(SelectData.transform, false);
            // Row cards carry their id on SelectedTeamCard, not on the TeamCard component that the
            // list cards use.
            TeamCardObj.GetComponent<SelectedTeamCard>().CharId = playerList[i].uniquId;

            textPositionX += 156;

            for(int j = 0; j < TeamCardObj.transform.childCount; j++)
            {
                GameObject childObj = TeamCardObj.transform.GetChild(j).gameObject;
                    
                if(childObj.name == "BgImage"){
                }else if(childObj.name == "CharImage")
                {
                    string spriteName = playerList[i].spriteName.Substring(0,playerList[i].spriteName.LastIndexOf('_'));
                    Sprite[] charListTexture = Resources.LoadAll<Sprite>("Sprites/" + spriteName);
                    childObj.GetComponent<Image>().sprite 
                    = Array.Find(charListTexture, sprite => sprite.name.Equals(playerList[i].spriteName));
                }else if(childObj.name == "NameText"){
                    childObj.GetComponent<Text>().text = playerList[i].charName;
                }else if(childObj.name == "StarText"){
                    string star = string.Empty;
                    for(int starNum = 0; starNum < playerList[i].rare;starNum++){
                        star += "★";
                    }
                    childObj.GetComponent<Text>().text = star;
                }else if(childObj.name == "BatsuImage"){
                    if(playerList[i].num == 0){
                        childObj.SetActive(true); 
                    }
                }else if(childObj.name == "NumText"){
                    childObj.GetComponent<Text>().text = playerList[i].num.ToString();
                }else if(childObj.name == "CharTypeImage"){
                    childObj.GetComponent<Image>().sprite = Resources.Load("Sprites/miniType0" + playerList[i].charType, typeof(Sprite)) as Sprite;
                }
            }
        }
        // Runs after the row is rebuilt, so the list marks match the unit just drawn.
        SelectCardMark();
    }
    /// <summary>
    /// チームを戦力に入れ、画面にスロットを出す
    /// </summary>
    public void PushInTeam()
    {
        SoundManager.Instance.PlayButton2SE();
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");
        // チュートリアルフラグ
        if (systemModel.clearTutorialNo < 4)
        {
            systemModel.clearTutorialNo = 4;
            ES2.Save(systemModel, "SystemData");
            MessageArea2.SetActive(false);
            TutrialImage.SetActive(false);
            TutrialImage2.SetActive(true);
            TutrialSelectInButton.SetActive(false);
            TutrialBattleButton.SetActive(true);
            MessageArea3.SetActive(true);
        }

        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        List<PlayerParamModel> playerList;
        if(selectUnitNoVal == 1){
            playerList = selectedPlayerListDate.unit1SelectedPlayerList;
        }
        else if(selectUnitNoVal == 2)
        {
            playerList = selectedPlayerListDate.unit2SelectedPlayerList;
        }else
        {
            playerList = selectedPlayerListDate.unit3SelectedPlayerList;
        }
        //カード数が制限されていれば帰る
        if((!systemModel.teamCardSlot4 && playerList.Count >= 3) || (!systemModel.teamCardSlot5 && playerList.Count >= 4) || playerList.Count >= 5)
        {
            return;
        }

        // A card already in the unit, matched by uniquId, is not added twice, so each unit holds
        // at most one entry per card.
        foreach(PlayerParamModel player in playerList){
            if(player.uniquId == StatusSelectCharParamModel.uniquId){
                //同じカードは入れられない
                return;
            }
        }
        playerList.Add(StatusSelectCharParamModel);

        if(selectUnitNoVal == 1){
            selectedPlayerListDate.unit1SelectedPlayerList = playerList;
        }
        else if(selectUnitNoVal == 2)
        {
            selectedPlayerListDate.unit2SelectedPlayerList = playerList;
        }else
        {
            selectedPlayerListDate.unit3SelectedPlayerList = playerList;
        }

        // Saved before the redraw because ViewSelectChar and SelectCardMark reload the teams from
        // ES2 rather than reading this object.
        ES2.Save(selectedPlayerListDate, "selectedPlayerList");
        // 表示をすべて消す
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            // Destroy removes objects only at the end of the frame, so childCount stays fixed
            // while this loop runs and every index stays valid.
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        // 選択キャラを再度描画する
        ViewSelectChar();

        if(selectUnitNoVal == 3)
        {
            // Only versus-unit changes are sent through NCMBService.
            NCMBService ncmbService = new NCMBService();
            ncmbService.VSPlayerSave();    
        }

        // ゲームオブジェクトの中身を探し、あったらマークを入れる
        GameObject[] selectCardList = GameObject.FindGameObjectsWithTag("SelectCard");
        // The loop only acts on the entry for the selected card. It moves the remove effect onto
        // that card's list card and parks the add effect under CardArea at world position (300, 0,
        // 0).
        foreach(PlayerParamModel player in playerList){
            if(StatusSelectCharParamModel.uniquId != player.uniquId){
                continue;
            }
            
            foreach(GameObject selectCard in selectCardList){
                if(selectCard.GetComponent<TeamCard>().CharId == player.uniquId){
                    //エフェクトを動かす
                    EasyTeamOut.transform.SetParent(selectCard.transform); 
                    EasyTeamOut.transform.position = selectCard.transform.position;
                    EasyTeamIn.transform.SetParent(CardArea.transform); 
                    EasyTeamIn.transform.position = new Vector3(300, 0, 0);
                }
            }
        }
    }
    /// <summary>
    ///　チームを戦力から外す
    /// </summary>
    public void PushOutTeam()
    {
        SoundManager.Instance.PlayButton2SE();
        // Acts on the unit being shown; DoRemoveButton calls the unit-number version directly for
        // each of the three units.
        PushOutTeamByUnitNo(selectUnitNoVal);
    }

    private void PushOutTeamByUnitNo(int UnitNo)
    {
        // Removes the selected card from the list of unit UnitNo and saves it. The redraw through
        // ViewSelectChar shows the selectUnitNoVal unit, which can differ from UnitNo.
        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        List<PlayerParamModel> playerList;
        if(UnitNo == 1){
            playerList = selectedPlayerListDate.unit1SelectedPlayerList;
        }else if(UnitNo == 2){
            playerList = selectedPlayerListDate.unit2SelectedPlayerList;
        }else{
            playerList = selectedPlayerListDate.unit3SelectedPlayerList;
        }
        // Placeholder passed to Remove when the selected card is not in this unit. List.Remove
        // returns false when it finds no equal item, so the list is left as loaded.
        PlayerParamModel removePlayer = new PlayerParamModel();

        foreach(PlayerParamModel item in playerList){
            if(item.uniquId == StatusSelectCharParamModel.uniquId){
                removePlayer = item;
                break;
            }
        }
        // At most one entry goes, which is enough because PushInTeam never stores a card twice in
        // one unit.
        playerList.Remove(removePlayer);

        ES2.Save(selectedPlayerListDate, "selectedPlayerList");
        // 表示をすべて消す
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        // 選択キャラを再度描画する
        ViewSelectChar();
        // The second remove effect is parked under CardArea at world position (300, 0, 0).
        EasyTeamOut2.transform.SetParent(CardArea.transform); 
        EasyTeamOut2.transform.position = new Vector3(300, 0, 0);
        // Unit 3 edits are sent out. This includes the call from DoRemoveButton, which passes 3
        // whether or not the card was in that unit.
        if(UnitNo == 3)
        {
            NCMBService ncmbService = new NCMBService();
            ncmbService.VSPlayerSave();   
        }    
        // ゲームオブジェクトの中身を探し、あったらマークを入れる
        GameObject[] selectCardList = GameObject.FindGameObjectsWithTag("SelectCard");
        foreach(GameObject selectCard in selectCardList){
            // The list card of the removed card gets the add effect, and the remove effect is
            // parked.
            if(selectCard.GetComponent<TeamCard>().CharId == StatusSelectCharParamModel.uniquId){
                //エフェクトを動かす
                EasyTeamIn.transform.SetParent(selectCard.transform); 
                EasyTeamIn.transform.position = selectCard.transform.position;
                EasyTeamOut.transform.SetParent(CardArea.transform); 
                EasyTeamOut.transform.position = new Vector3(300, 0, 0);

            }
        }
    }
    /// <summary>
    /// 交代ボタンを押した際に呼ぶ削除するのが本当によければこれを押すダイアログを表示する
    /// </summary>
    public void RemoveButton()
    {
        SoundManager.Instance.PlayButton2SE();
        // Only opens the confirmation with its overlay and the card's picture; nothing is changed
        // until DoRemoveButton.
        RemoveDialog.SetActive(true);
        PanelObject.SetActive(true);
        string spriteName = StatusSelectCharParamModel.spriteName.Substring(0, StatusSelectCharParamModel.spriteName.LastIndexOf('_'));
        Sprite[] charListTexture = Resources.LoadAll<Sprite>("Sprites/" + spriteName);
        RemoveSelectCharImage.GetComponent<Image>().sprite 
        = Array.Find(charListTexture, sprite => sprite.name.Equals(StatusSelectCharParamModel.spriteName));
    }
    /// <summary>
    /// 交代を決定する
    /// </summary>
    public void DoRemoveButton()
    {
        SoundManager.Instance.PlayButton2SE();
        // プレイヤーのリストを最新にしているため一度ロード
        RemoveCommentDialog.SetActive(true);
        // The card's removeComment and picture appear in a separate dialog, which stays open until
        // CloseRemoveCommentDialog.
        RemoveCommnet.GetComponent<Text>().text = StatusSelectCharParamModel.removeComment;
        
        string spriteName = StatusSelectCharParamModel.spriteName.Substring(0, StatusSelectCharParamModel.spriteName.LastIndexOf('_'));
        Sprite[] charListTexture = Resources.LoadAll<Sprite>("Sprites/" + spriteName);
        RemoveCharImage.GetComponent<Image>().sprite 
        = Array.Find(charListTexture, sprite => sprite.name.Equals(StatusSelectCharParamModel.spriteName));

        // Discards the card from the owned list: the first entry with its uniquId is removed and
        // the list is saved.
        GetPlayerList getPlayerList = ES2.Load<GetPlayerList>("getPlayerList");

        for(int i = 0; i < getPlayerList.getPlayerList.Count;i++){
            if(getPlayerList.getPlayerList[i].uniquId == StatusSelectCharParamModel.uniquId){
                getPlayerList.getPlayerList.Remove(getPlayerList.getPlayerList[i]);
                break;
            }
        }
        ES2.Save(getPlayerList, "getPlayerList");

        // ダイヤログ解除
        RemoveDialog.SetActive(false);
        PanelObject.SetActive(false);

        // 表示をすべて消す
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        // ロスト前に選択してたカードを非表示
        for (int i = 0; i < ScrollContent.transform.childCount; i++)
        {
            Destroy(ScrollContent.transform.GetChild(i).gameObject);
        }
        // 対象からも外す
        PushOutTeamByUnitNo(1);
        PushOutTeamByUnitNo(2);
        PushOutTeamByUnitNo(3);
        // プロフィール再表示
        ViewTeamCard();
        // The row drawn by the last PushOutTeamByUnitNo is cleared before it is drawn again.
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        ViewSelectChar();

    }
    /// <summary>
    /// 交代をしない場合
    /// </summary>
    public void NoRemoveButton()
    {
        SoundManager.Instance.PlayButton2SE();
        // Closes the confirmation without saving anything.
        RemoveDialog.SetActive(false);
        PanelObject.SetActive(false);
    }
    /// <summary>
    /// 戦力からすべて外す
    /// </summary>
    public void PushAllOutTeam()
    {    
        SoundManager.Instance.PlayButton2SE();

        // プレイヤーのリストを最新にしているため一度ロード
        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        List<PlayerParamModel> playerList;
        if(selectUnitNoVal == 1){
            playerList = selectedPlayerListDate.unit1SelectedPlayerList;
        }else if(selectUnitNoVal == 2){
            playerList = selectedPlayerListDate.unit2SelectedPlayerList;
        }else{
            playerList = selectedPlayerListDate.unit3SelectedPlayerList;
        }
        // The chosen unit's list is replaced by a new empty one and saved; the other two units are
        // untouched.
        playerList = new List<PlayerParamModel>();

        if(selectUnitNoVal == 1){
             selectedPlayerListDate.unit1SelectedPlayerList = playerList;
        }else if(selectUnitNoVal == 2){
            selectedPlayerListDate.unit2SelectedPlayerList = playerList;
        }else{
            selectedPlayerListDate.unit3SelectedPlayerList = playerList;
        }

        ES2.Save(selectedPlayerListDate, "selectedPlayerList");
        // 表示をすべて消す
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        // 選択キャラを再度描画する
        ViewSelectChar();
        // Emptying the versus unit is also sent to the server, as the other unit 3 edits are.
        if(selectUnitNoVal == 3)
        {
            NCMBService ncmbService = new NCMBService();
            ncmbService.VSPlayerSave();
        }
        //エフェクトを動かす
        EasyTeamIn.transform.SetParent(this.gameObject.transform); 
        EasyTeamIn.transform.position = this.gameObject.transform.position;
        EasyTeamOut.transform.SetParent(CardArea.transform); 
        EasyTeamOut.transform.position = new Vector3(300, 0, 0);
      
    }
    /// <summary>
    /// 戦力に入っているカードにマークを入れる
    /// </summary>
    private void SelectCardMark()
    {
        // Reads the teams from the save, so it reflects the last ES2.Save rather than any list
        // still in memory.
        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        List<PlayerParamModel> playerList;
        if(selectUnitNoVal == 1){
            playerList = selectedPlayerListDate.unit1SelectedPlayerList;
        }
        else if(selectUnitNoVal == 2)
        {
            playerList = selectedPlayerListDate.unit2SelectedPlayerList;
        }else
        {
            playerList = selectedPlayerListDate.unit3SelectedPlayerList;
        }

        // フレームを移動する前に全部のフレームを削除する
        GameObject[] selectCardFrames = GameObject.FindGameObjectsWithTag("SelectCardFrame");
        foreach(GameObject selectCardFrame in selectCardFrames){
            Destroy(selectCardFrame);
        }

        // ゲームオブジェクトの中身を探し、あったらマークを入れる
        GameObject[] selectCardList = GameObject.FindGameObjectsWithTag("SelectCard");
        // For each unit member, every list card whose TeamCard.CharId equals its uniquId gets a
        // mark as a child at the card's local origin. A member with no card in the list gets no
        // mark.
        foreach(PlayerParamModel player in playerList){
            foreach(GameObject selectCard in selectCardList){
                if(selectCard.GetComponent<TeamCard>().CharId == player.uniquId){
                    GameObject cardMark = Instantiate(SelectCardMarkPrefab, new Vector3(0f,0f, 0f), Quaternion.identity);
                    cardMark.transform.SetParent(selectCard.transform,false);
                    cardMark.transform.localPosition = new Vector3(0f, 0, 0);

                    // The single "FrameImage" object is moved, not copied, onto the list card of
                    // the card in the status panel, but only when that card is in the unit.
                    // Otherwise it stays where it was. GameObject.Find only sees active objects.
                    if(StatusSelectCharParamModel.uniquId == player.uniquId){
                        GameObject frameCard = GameObject.Find("FrameImage");
                        frameCard.transform.SetParent(selectCard.transform,false);
                        frameCard.transform.localPosition = new Vector3(0f, 0, 0);
                    }

                }
            }
        }
    }

    /// <summary>
    /// ユニット切り替えボタン
    /// </summary>
    /// <param name="unitNo">ユニットナンバー</param>
    public void PushUnitButton(int unitNo)
    {
        SoundManager.Instance.PlayButton2SE();
        ChangeSelectUnit(unitNo);
    }
    /// <summary>
    /// 選択ユニット変更
    /// </summary>
    /// <param name="unitNo">ユニット番号</param>
    void ChangeSelectUnit(int unitNo)
    {
        // The highlight frame is placed 0.04 left of and 0.05 above the unit button in world
        // units. Unit 3 has no branch, so the frame keeps its last position.
        if(unitNo == 1){
            SelectUnitFrame.transform.position = new Vector3(Unit1Button.transform.position.x - 0.04f, Unit1Button.transform.position.y + 0.05f, 0);
        }else if(unitNo == 2)
        {
            SelectUnitFrame.transform.position = new Vector3(Unit2Button.transform.position.x - 0.04f, Unit2Button.transform.position.y + 0.05f, 0);
        }

        // This text is replaced by ViewSelectChar below, which adds the power value and the versus
        // label.
        SelectUnitNo.GetComponent<Text>().text = "ユニット" + unitNo;
        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        selectUnitNoVal = unitNo;
        // Only units 1 and 2 are stored as the last chosen unit, so Start never reopens on the
        // versus unit.
        if(unitNo != 3){
            selectedPlayerListDate.selectUnitNo = unitNo;
        }
        ES2.Save(selectedPlayerListDate, "selectedPlayerList");
        // 表示をすべて消す
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        // 選択キャラを再度描画する
        ViewSelectChar();
        // After a unit change, both effects are parked under CardArea at world position (300, 0,
        // 0).
        EasyTeamIn.transform.SetParent(CardArea.transform); 
        EasyTeamIn.transform.position = new Vector3(300, 0, 0);
        EasyTeamOut.transform.SetParent(CardArea.transform); 
        EasyTeamOut.transform.position = new Vector3(300, 0, 0);
    }

    public void PushSimulateDialogButton()
    {
        SoundManager.Instance.PlayButton2SE();
        SinulateDialog.SetActive(true);
    }

    public void DoSinulateButton(int unitNo)
    {
        SoundManager.Instance.PlayButton2SE();
        // The unit and StageNo 0 are handed over through MainManager's static fields, which
        // outlive the scene load.
        MainManager.simulateUnitNo = unitNo;
        MainManager.StageNo = 0;
        SceneManager.LoadScene("BattleScene");
    }

    public void NoSimulateDialogButton()
    {
        SoundManager.Instance.PlayButton2SE();
        SinulateDialog.SetActive(false);
    }
    
    /// <summary>
    /// ソート押し
    /// </summary>
    /// <param name="val">ソート種別</param>
    public void PushSort(int val)
    {
        // Clears the card list before it is rebuilt from the sorted data.
        for(int i = 0; i < ScrollContent.transform.childCount; i++)
        {
            Destroy(ScrollContent.transform.GetChild(i).gameObject);
        }
        GetPlayerList getPlayerList = ES2.Load<GetPlayerList>("getPlayerList");
        // プレイヤー情報生成

        List<PlayerParamModel> playerList = getPlayerList.getPlayerList;

        // Sorting by uniquId first gives the list a fixed base order before the chosen key is
        // applied.
        playerList.Sort((a, b) => a.uniquId - b.uniquId);
        // The direction flips on every call. Start calls PushSort(1) while sortDown is false, so
        // it becomes true and the list opens with the highest rarity first.
        if(sortDown){
            sortDown = false;
        }else{
            sortDown = true;
        }

        // Keys are 1 rarity, 2 uniquId, 3 count, 4 HP, 5 attack and 6 speed; any other value keeps
        // ascending uniquId. HP, attack and speed are cast to int before subtracting, so 10.7 and
        // 10.2 compare as equal.
        if(val == 1){
            //レアリティ
            if(sortDown){
                playerList.Sort((a, b) => b.rare - a.rare);
            }else{
                playerList.Sort((a, b) => a.rare - b.rare);
            }
            
            
        }else if(val == 2){
            if(sortDown){
                playerList.Sort((a, b) => b.uniquId - a.uniquId);
            }else{
                playerList.Sort((a, b) => a.uniquId - b.uniquId);
            }
        }else if(val == 3){
            if(sortDown){
                playerList.Sort((a, b) => b.num - a.num);
            }else{
                playerList.Sort((a, b) => a.num - b.num);
            }
        }else if(val == 4){
            if(sortDown){
                playerList.Sort((a, b) => (int)b.life - (int)a.life);
            }else{
                playerList.Sort((a, b) => (int)a.life - (int)b.life);
            }
        }else if(val == 5){
            if(sortDown){
                playerList.Sort((a, b) => (int)b.atk - (int)a.atk);
            }else{
                playerList.Sort((a, b) => (int)a.atk - (int)b.atk);
            }
        }else if(val == 6){
            if(sortDown){
                playerList.Sort((a, b) => (int)b.speed - (int)a.speed);
            }else{
                playerList.Sort((a, b) => (int)a.speed - (int)b.speed);
            }
        }
        // The sorted order is saved, so later rebuilds such as the one in DoRemoveButton keep it.
        ES2.Save(getPlayerList, "getPlayerList");
        // プロフィール再表示
        ViewTeamCard();
        // The unit's row is cleared before it is drawn again.
        for(int i = 0; i < SelectData.transform.childCount; i++)
        {
            Destroy(SelectData.transform.GetChild(i).gameObject);
        }
        ViewSelectChar();
    }
    /// <summary>
    /// チーム戦力ポイント算出
    /// </summary>
    /// <param name="mainPlayer">主人公のパラメータ</param>
    /// <param name="teamPlayerList">チームのパラメータリスト</param>
    /// <returns>戦力ポイント</returns>
    private int teamPowerPoint(PlayerParamModel mainPlayer,List<PlayerParamModel> teamPlayerList)
    {
        // The main player once, then each unit member, adds life + (atk + def) / delay * num, with
        // the division done before the multiplication. For life 100, atk 20, def 10, delay 2 and
        // num 3 this is 100 + 30 / 2 * 3 = 145. An empty team gives only the main player's value.
        float powerPoint = 0;
        powerPoint += mainPlayer.life + (mainPlayer.atk + mainPlayer.def) / mainPlayer.delay * mainPlayer.num;
        foreach(PlayerParamModel playerparam in teamPlayerList){
            powerPoint += playerparam.life + (playerparam.atk + playerparam.def) / playerparam.delay * playerparam.num;
        }

        // The total is truncated toward zero by the cast.
        return (int)powerPoint;

    }
    /// <summary>
    /// チュートリアルを進める
    /// </summary>
    public void tutrialPush()
    {

        SoundManager.Instance.PlayButton2SE();
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");
        // The first tap marks tutorial step 3 as cleared, so the intro images don't come back on
        // the next visit. A later step already saved is kept.
        if(systemModel.clearTutorialNo < 3)
        {
            systemModel.clearTutorialNo = 3;
        }
        ES2.Save(systemModel, "SystemData");
        // チュートリアル説明1回目
        if(tutrialTap == 0){
            MessageArea.SetActive(false);
            MessageArea2.SetActive(true);
        }
        tutrialTap++;

    }
    /// <summary>
    /// 戦力ボタンを切り替える
    /// </summary>
    public bool ChangeEasyTeamButton()
    {
        // Reports whether the card in the status panel is in the unit being edited, reading the
        // saved teams. An empty unit gives false.
        bool inTeam = false;
        SelectedPlayerList selectedPlayerListDate = ES2.Load<SelectedPlayerList>("selectedPlayerList");
        List<PlayerParamModel> playerList;
        if(selectUnitNoVal == 1){
            playerList = selectedPlayerListDate.unit1SelectedPlayerList;
        }
        else if(selectUnitNoVal == 2)
        {
            playerList = selectedPlayerListDate.unit2SelectedPlayerList;
        }else
        {
            playerList = selectedPlayerListDate.unit3SelectedPlayerList;
        }
        foreach(PlayerParamModel player in playerList){
        if(player.uniquId == StatusSelectCharParamModel.uniquId){
                inTeam = true;
                break;
            }
        }

        return inTeam;
    }
    /// <summary>
    /// 削除の説明ダイアログを閉じる
    /// </summary>
    public void CloseRemoveCommentDialog()
    {
        SoundManager.Instance.PlayButton2SE();
        RemoveCommentDialog.SetActive(false);
    }

    private void ViewCardNum()
    {
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");
        GetPlayerList getPlayerList = ES2.Load<GetPlayerList>("getPlayerList");
        // Shows owned count against SystemData's maxCardNum, for example "12 / 50".
        CardNumText.GetComponent<Text>().text = getPlayerList.getPlayerList.Count + " / " + systemModel.maxCardNum;
    }

    /// <summary>
    /// ショップ
    /// </summary>
    public void PushShopButton()
    {
        SoundManager.Instance.PlayButtonSE();
        // The loading image is moved to the centre before the scene switch.
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("ShopScene");
        
        
    }
    /// <summary>
    /// カードスロット追加ダイアログを出す
    /// </summary>
    public void OpenAddCardSlotDialog()
    {
        SoundManager.Instance.PlayButton2SE();
        // Only shows the slot dialog; CloseAddCardSlotDialog hides it again.
        AddCardSlotDialog.SetActive(true);   
    }
    /// <summary>
    /// カードスロット追加ダイアログを閉じる
    /// </summary>
    public void CloseAddCardSlotDialog()
    {
        SoundManager.Instance.PlayButton2SE();
        AddCardSlotDialog.SetActive(false);   
    }
}
