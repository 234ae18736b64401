/*
 * Wraps the NCMB data store for four jobs: storing purchase receipts, uploading the local player
 * and the first five team members as a PlayerDatas row, filling up to five VS friend panels from
 * other players' rows, and redeeming present codes. Every public method returns at once when
 * CommonUtils.CheckNetWork is false, and all server work finishes later in callbacks. After a
 * successful player upload, the object id of the player's own row is stored locally under
 * NCMBPlayerDataObjId. Receipt saves, later uploads and the friend search all read that id back.
 */
using NCMB;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// NCMB連携共通クラス
/// </summary>
public class NCMBService
{
    public NCMBService()
    {

    }

    /// <summary>
    /// レシートデータ保存
    /// </summary>
    /// <param name="receipt"></param>
    public void SaveReceipt(string receipt, string charName, string itemName, string itemPrice)
    {

        if (!CommonUtils.CheckNetWork())
        {
            return;
        }

        // Stays null when the player's row has never been saved, so the receipt is stored with no
        // playerId.
        string oldObjectId = null;

        if (ES2.Exists("NCMBPlayerDataObjId"))
        {
            oldObjectId = ES2.Load<string>("NCMBPlayerDataObjId");
        }

        // 保存先NCMBデータストアのクラス名
        NCMBObject receiptDataClass = new NCMBObject("ReceiptData");

        receiptDataClass["receipt"] = receipt;
        receiptDataClass["charName"] = charName;
        receiptDataClass["playerId"] = oldObjectId;
        receiptDataClass["itemName"] = itemName;
        receiptDataClass["itemPrice"] = itemPrice;

        // SaveAsync returns at once; the outcome is only logged, so the caller is never told
        // whether the receipt reached the server.
        receiptDataClass.SaveAsync((NCMBException e) => {
            if (e != null)
            {
                Debug.Log("エラー receiptDataClass.SaveAsync" + e + " receipt:" + receipt);
            }
            else
            {
                Debug.Log("レシート登録完了 receipt:" + receipt);
            }
        });
    }

    /// <summary>
    /// VSフレンズ用にプレイヤーデータを登録する
    /// </summary>
    public void VSPlayerSave()
    {
        if (!CommonUtils.CheckNetWork())
        {
            return;
        }

        string oldObjectId = null;

        if (ES2.Exists("NCMBPlayerDataObjId"))
        {
            oldObjectId = ES2.Load<string>("NCMBPlayerDataObjId");
        }

        // 保存先NCMBデータストアのクラス名
        NCMBObject playerDataClass = new NCMBObject("PlayerDatas");

        // With a stored id, the existing row is fetched first and the save updates it. Without
        // one, a new row is saved, and its id is stored on success.
        if (oldObjectId != null)
        {

            playerDataClass.ObjectId = oldObjectId;
            playerDataClass.FetchAsync((NCMBException e) => {
                // When the fetch fails nothing is saved, and the stored id is left as it was.
                if (e != null)
                {
                    //検索失敗時の処理
                    Debug.Log("検索に失敗しました。" + e.ErrorCode);
                }
                else
                {

                    SavePlayerData(playerDataClass);
                }
            });
        }
        else
        {
            SavePlayerData(playerDataClass);
        }
    }

    /// <summary>
    /// Fills the row from local saves and sends it. It runs either directly or inside the fetch
    /// callback, so it may finish on a later frame.
    /// </summary>
    private void SavePlayerData(NCMBObject playerDataClass)
    {
        //バトル終了時に更新する
        PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");


        // The whole local player model is stored as one JSON string.
        playerDataClass["playerData"] = JsonUtility.ToJson(playerData);
        // All five slots are cleared before filling, so a team that shrank leaves no old members
        // in higher slots; an empty teamData1 also keeps the row out of friend searches.
        playerDataClass["teamData1"] = string.Empty;
        playerDataClass["teamData2"] = string.Empty;
        playerDataClass["teamData3"] = string.Empty;
        playerDataClass["teamData4"] = string.Empty;
        playerDataClass["teamData5"] = string.Empty;

        SelectedPlayerList selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");

        // Only indexes 0 to 4 are written, and later members are ignored; for example, a list of 3
        // fills teamData1 to 3 and leaves 4 and 5 empty.
        for (int i = 0; i < selectedPlayerList.unit3SelectedPlayerList.Count; i++)
        {
            if (i == 0)
            {
                playerDataClass["teamData1"] = JsonUtility.ToJson(selectedPlayerList.unit3SelectedPlayerList[i]);
            }
            else if (i == 1)
            {
                playerDataClass["teamData2"] = JsonUtility.ToJson(selectedPlayerList.unit3SelectedPlayerList[i]);
            }
            else if (i == 2)
            {
                playerDataClass["teamData3"] = JsonUtility.ToJson(selectedPlayerList.unit3SelectedPlayerList[i]);
            }
            else if (i == 3)
            {
                playerDataClass["teamData4"] = JsonUtility.ToJson(selectedPlayerList.unit3SelectedPlayerList[i]);
            }
            else if (i == 4)
            {
                playerDataClass["teamData5"] = JsonUtility.ToJson(selectedPlayerList.unit3SelectedPlayerList[i]);
            }
        }

        //プレイヤーデータ送信
        playerDataClass.SaveAsync((NCMBException e) => {
            if (e != null)
            {
                Debug.Log("エラー playerDataClass.SaveAsync" + e);
            }
            else
            {
                // The id is stored only on success, so when a first upload fails, the next call
                // creates a new row again.
                ES2.Save<string>(playerDataClass.ObjectId, "NCMBPlayerDataObjId");
            }
        });
    }

    /// <summary>
    /// VSフレンズのプレイヤーデータをダウンロード
    /// フィルタリング判定も行っている
    /// </summary>
    public void GetFrendsData(GameObject frendData1, GameObject frendData2, GameObject frendData3, GameObject frendData4, GameObject frendData5, GameObject changeButton)
    {
        if (!CommonUtils.CheckNetWork())
        {
            return;
        }


        int limit = 0;
        // A player whose row was never saved has no id yet, and no row to leave out.
        string objectId = string.Empty;
        if (ES2.Exists("NCMBPlayerDataObjId"))
        {
            objectId = ES2.Load<string>("NCMBPlayerDataObjId");
        }

        System.DateTime dateTime = System.DateTime.Now;
        dateTime.AddHours(-9);
        dateTime.AddMinutes(-5);


        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("PlayerDatas");
        // Only rows whose updateDate is at or before dateTime match.
        query.WhereLessThanOrEqualTo("updateDate", dateTime);
        // Leaves out the player's own row; with no stored id, the filter compares against an empty
        // string.
        query.WhereNotEqualTo("objectId", objectId);
        // Uses not-equal rather than equal-to-false, so rows that have no deleteFlg value still
        // match.
        query.WhereNotEqualTo("deleteFlg", true);
        query.WhereNotEqualTo("teamData1", string.Empty);

        // On error the callback does nothing, so the panels are not touched and changeButton is
        // not enabled.
        query.FindAsync((List<NCMBObject> objList, NCMBException e) => {
            if (e != null)
            {
                //検索失敗時の処理
            }
            else
            {
                // Swaps each position with a random index anywhere in the list, so repeated
                // searches can show different players.
                for (int i = 0; i < objList.Count; i++)
                {
                    NCMBObject swap = objList[i];
                    int j = Random.Range(0, objList.Count);
                    objList[i] = objList[j];
                    objList[j] = swap;
                }


                // One result per panel, so at most five; with only 2 results, just frendData1 and
                // frendData2 are filled and the other panels are left as they were.
                int num = 5;
                if (num > objList.Count)
                {
                    num = objList.Count;
                }

                List<FrendData> frendDataList = new List<FrendData>();

                FrendData frendData = new FrendData();
                for (int i = 0; i < num; i++)
                {
                    frendData = new FrendData();
                    frendData.teamPlayerList = new List<PlayerParamModel>();

                    var obj = objList[i];
                    //フレンドデータ設定
                    //【メインプレイヤー】
                    //フレンド一人ずつのデータを保存する
                    //----------------メインキャラ----------------
                    frendData.mainPlayer = JsonUtility.FromJson<PlayerParamModel>(obj["playerData"].ToString());

                    //----------------フレンドキャラ1----------------
                    if (string.Empty != obj["teamData1"].ToString())
                    {
                        // Empty slots are skipped, so teamPlayerList is packed; a row with members
                        // only in slots 1 and 3 gives a two-item list.
                        frendData.teamPlayerList.Add(JsonUtility.FromJson<PlayerParamModel>(obj["teamData1"].ToString()));
                    }

                    //----------------フレンドキャラ2----------------
                    if (string.Empty != obj["teamData2"].ToString())
                    {
                        frendData.teamPlayerList.Add(JsonUtility.FromJson<PlayerParamModel>(obj["teamData2"].ToString()));
                    }

                    //----------------フレンドキャラ3----------------
                    if (string.Empty != obj["teamData3"].ToString())
                    {
                        frendData.teamPlayerList.Add(JsonUtility.FromJson<PlayerParamModel>(obj["teamData3"].ToString()));
                    }

                    //----------------フレンドキャラ4----------------
                    if (string.Empty != obj["teamData4"].ToString())
                    {
                        frendData.teamPlayerList.Add(JsonUtility.FromJson<PlayerParamModel>(obj["teamData4"].ToString()));
                    }

                    //----------------フレンドキャラ5----------------
                    if (string.Empty != obj["teamData5"].ToString())
                    {
                        frendData.teamPlayerList.Add(JsonUtility.FromJson<PlayerParamModel>(obj["teamData5"].ToString()));
                    }

                    // Result i goes to panel i+1.
                    if (i == 0)
                    {
                        SetFrendData(frendData1, frendData);
                    }
                    else if (i == 1)
                    {
                        SetFrendData(frendData2, frendData);
                    }
                    else if (i == 2)
                    {
                        SetFrendData(frendData3, frendData);
                    }
                    else if (i == 3)
                    {
                        SetFrendData(frendData4, frendData);
                    }
                    else if (i == 4)
                    {
                        SetFrendData(frendData5, frendData);
                    }

                    frendDataList.Add(frendData);
                }//end for

                // The saved frendDataList is replaced by this search's results, and changeButton
                // is made interactable only after a search succeeds.
                ES2.Save<FrendData>(frendDataList, "frendDataList");
                changeButton.GetComponent<Button>().interactable = true;
            }
        });

    }//end

    /// <summary>
    /// Matches each direct child of the panel by name and fills it from the friend data; BgImage
    /// and children with other names are left unchanged.
    /// </summary>
    private void SetFrendData(GameObject frendObj, FrendData frendData)
    {
        //VSフレンズのアイテム
        for (int i = 0; i < frendObj.transform.childCount; i++)
        {
            GameObject vsFrend = frendObj.transform.GetChild(i).gameObject;

            if (vsFrend.name == "BgImage")
            {

            }
            else if (vsFrend.name == "NameText")
            {
                vsFrend.GetComponent<Text>().text = frendData.mainPlayer.charName;
            }
            else if (vsFrend.name == "LevelText")
            {
                vsFrend.GetComponent<Text>().text = "Lv." + frendData.mainPlayer.level.ToString();
            }
            else if (vsFrend.name == "BattlePointText")
            {
                // The shown value is the integer from teamPowerPoint, summed over the main player
                // and the team.
                vsFrend.GetComponent<Text>().text = "戦闘力：" + teamPowerPoint(frendData);
            }
            else if (vsFrend.name == "CommentText")
            {
                vsFrend.GetComponent<Text>().text = frendData.mainPlayer.comment;
            }
            else if (vsFrend.name == "SelectChar1")
            {
                if (1 <= frendData.teamPlayerList.Count)
                {
                    // The sheet path is the sprite name up to its last underscore. For example, a
                    // spriteName of abc_2 loads every sprite under Sprites/abc and picks the one
                    // named abc_2. The image is the first child of the slot's first child.
                    Sprite[] tipSprite1 = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[0].spriteName.Substring(0, frendData.teamPlayerList[0].spriteName.LastIndexOf('_')));
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(tipSprite1, (sprite) => sprite.name.Equals(frendData.teamPlayerList[0].spriteName));
                }
                else
                {
                    // A slot with no team member shows the Skelton sprite.
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }
            else if (vsFrend.name == "SelectChar2")
            {
                // Slots 2 to 5 repeat the slot 1 pattern with the next list index, so slot n needs
                // at least n members.
                if (2 <= frendData.teamPlayerList.Count)
                {
                    Sprite[] tipSprite2 = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[1].spriteName.Substring(0, frendData.teamPlayerList[1].spriteName.LastIndexOf('_')));
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(tipSprite2, (sprite) => sprite.name.Equals(frendData.teamPlayerList[1].spriteName));
                }
                else
                {
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }
            else if (vsFrend.name == "SelectChar3")
            {
                if (3 <= frendData.teamPlayerList.Count)
                {
                    Sprite[] tipSprite3 = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[2].spriteName.Substring(0, frendData.teamPlayerList[2].spriteName.LastIndexOf('_')));
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(tipSprite3, (sprite) => sprite.name.Equals(frendData.teamPlayerList[2].spriteName));
                }
                else
                {
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }
            else if (vsFrend.name == "SelectChar4")
            {
                if (4 <= frendData.teamPlayerList.Count)
                {
                    Sprite[] tipSprite4 = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[3].spriteName.Substring(0, frendData.teamPlayerList[3].spriteName.LastIndexOf('_')));
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(tipSprite4, (sprite) => sprite.name.Equals(frendData.teamPlayerList[3].spriteName));
                }
                else
                {
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }
            else if (vsFrend.name == "SelectChar5")
            {
                if (5 <= frendData.teamPlayerList.Count)
                {
                    Sprite[] tipSprite5 = Resources.LoadAll<Sprite>("Sprites/" + frendData.teamPlayerList[4].spriteName.Substring(0, frendData.teamPlayerList[4].spriteName.LastIndexOf('_')));
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = System.Array.Find<Sprite>(tipSprite5, (sprite) => sprite.name.Equals(frendData.teamPlayerList[4].spriteName));
                }
                else
                {
                    vsFrend.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Skelton");
                }
            }
        }

        //最後にオブジェクトのアクティブをオンにする
        frendObj.SetActive(true);
    }

    /// <summary>
    /// Adds life + (atk + def) / delay * num for the main player and for each team member, then
    /// truncates the total to int. For example, life 500, atk 60, def 40, delay 10 and num 30 give
    /// 500 + 100 / 10 * 30 = 800.
    /// </summary>
    private int teamPowerPoint(FrendData freandData)
    {

        float teamPoint = 0;

        var player = freandData.mainPlayer;
        teamPoint += (player.life + (player.atk + player.def) / player.delay * player.num);

        var players = freandData.teamPlayerList;
        foreach (var obj in players)
        {
            teamPoint += (obj.life + (obj.atk + obj.def) / obj.delay * obj.num);
        }

        return (int)teamPoint;
    }

    /// <summary>
    /// Looks up an unredeemed present by code, applies its reward locally, shows the dialog, and
    /// then marks the server row as redeemed under the player's name.
    /// </summary>
    public void PresentItem(string itemCode, GameObject presentDialog)
    {
        if (!CommonUtils.CheckNetWork())
        {
            return;
        }

        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("PresentItem");
        query.WhereEqualTo("itemCode", itemCode);
        // Rows already marked as complete do not match, so a used code shows the "no present"
        // message.
        query.WhereEqualTo("complateFlg", false);

        query.FindAsync((List<NCMBObject> objList, NCMBException e) => {
            // The || short-circuits, so objList is not read when the query failed. An error and an
            // empty result both show the same "no present" message.
            if (e != null || objList.Count == 0)
            {
                for (int i = 0; i < presentDialog.transform.childCount; i++)
                {
                    GameObject presentItem = presentDialog.transform.GetChild(i).gameObject;

                    if (presentItem.name == "ItemGetMsg")
                    {
                        presentItem.GetComponent<Text>().text = "該当のプレゼントはありません。";
                    }
                    else if (presentItem.name == "PresentTitle")
                    {
                        presentItem.GetComponent<Text>().text = "プレゼント";
                    }
                }

                presentDialog.SetActive(true);
            }
            else
            {
                // When several rows share the code, only the first one returned is used.
                var presentItem = objList[0];
                string itemGetMsg = presentItem["itemGetMsg"].ToString();
                string itemType = presentItem["itemType"].ToString();

                // A coin present adds coins; any other itemType turns on isDeleteAdFlg in the
                // saved SystemData.
                if(itemType == "coin")
                {
                    // coinNum is parsed as an int and added to the coin pref, where a missing pref
                    // counts as 100; for example, 100 + 50 stores 150.
                    int numCoin = int.Parse(presentItem["coinNum"].ToString());
                    int coin = PlayerPrefs.GetInt("coin", 100);
                    PlayerPrefs.SetInt("coin", coin + numCoin);
                }
                else
                {
                    SystemModel systemData = ES2.Load<SystemModel>("SystemData");
                    systemData.isDeleteAdFlg = true;
                    ES2.Save<SystemModel>(systemData, "SystemData");
                }

                for (int i = 0; i < presentDialog.transform.childCount; i++)
                {
                    GameObject presentFild = presentDialog.transform.GetChild(i).gameObject;

                    if (presentFild.name == "ItemGetMsg")
                    {
                        presentFild.GetComponent<Text>().text = itemGetMsg;
                    }
                    else if (presentFild.name == "PresentTitle")
                    {
                        presentFild.GetComponent<Text>().text = "プレゼント";
                    }
                }

                // The reward is already stored and the dialog already shown before the server row
                // is marked complete; a failed save is only logged.
                presentDialog.SetActive(true);

                PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");
                presentItem["complateFlg"] = true;
                // Records which player redeemed the present, using the locally saved charName.
                presentItem["charName"] = playerData.charName;
                presentItem.SaveAsync((NCMBException ex) => {
                    if (ex != null)
                    {
                        //保存失敗
                        Debug.Log("エラー プレゼント失敗" + ex);
                    }
                    else
                    {
                        Debug.Log("プレゼント成功");
                    }
                });
            }

        });
    }

}//end
