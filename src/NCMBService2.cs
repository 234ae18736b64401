/*
 * Uploads the local player's saved profile and team to the NCMB backend, and fetches other
 * players' profiles and teams into four display panels. VSPlayerSave reads the stored PlayerData
 * object id and, if there is one, fetches that row first. SavePlayerData then copies the local
 * fields onto the row and saves it, and teamDataSave replaces the TeamData rows linked to that
 * row. GetFrendsData queries other players' PlayerData rows and picks up to four at random. Each
 * pick's "TeamDatas" relation is queried, and the results are passed to SetFrendData, which fills
 * one panel and shows teamPowerPoint's score. These methods share saved ES2 keys with other code,
 * chiefly "NCMBPlayerDataObjId", "playerData", "selectedPlayerList", "NCMBTeamDataObjIdList" and
 * "frendDataList".
 */
using System.Collections.Generic;
using UnityEngine;
using NCMB;
using UnityEngine.UI;
using System;

public class NCMBService2
{
    public void VSPlayerSave()
    {
        // Stays null until a first upload has stored an id; in that case SavePlayerData creates a
        // new PlayerData row, and the server assigns its ObjectId.
        string NCMBPlayerDataObjId = null;
        if (ES2.Exists("NCMBPlayerDataObjId"))
        {
            NCMBPlayerDataObjId = ES2.Load<string>("NCMBPlayerDataObjId");
        }

        NCMBObject playerDataClass = new NCMBObject("PlayerData");

        // With a known id, the row is fetched before saving, so SaveAsync updates that row instead
        // of creating a second row for the same player.
        if (NCMBPlayerDataObjId != null)
        {
            playerDataClass.ObjectId = NCMBPlayerDataObjId;
            playerDataClass.FetchAsync((NCMBException e) =>
            {
                if (e != null)
                {
                    // On a failed fetch nothing is saved, and the local data stays unsent until
                    // the next call.
                    Debug.Log("検索に失敗しました。" + e.ErrorCode);
                }
                else
                {
                    // Runs inside the fetch callback, so the save starts only after the fetch has
                    // finished.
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
    /// Copies the locally saved "playerData" onto the NCMB object. Field names must match the keys
    /// read back in GetFrendsData, or those reads fail for other players.
    /// </summary>
    private void SavePlayerData(NCMBObject playerDataClass)
    {
        // Loaded without an Exists check, so "playerData" must already be saved before
        // VSPlayerSave is called.
        PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");
        playerDataClass["animator"] = playerData.animator;
        playerDataClass["charName"] = playerData.charName;
        playerDataClass["life"] = playerData.life;
        playerDataClass["atk"] = playerData.atk;
        playerDataClass["def"] = playerData.def;
        playerDataClass["speed"] = playerData.speed;
        playerDataClass["delay"] = playerData.delay;
        playerDataClass["recoveryPoint"] = playerData.recoveryPoint;
        playerDataClass["atkRange"] = playerData.atkRange;
        playerDataClass["homing"] = playerData.homing;
        playerDataClass["num"] = playerData.num;
        playerDataClass["bornCount"] = playerData.bornCount;
        playerDataClass["charType"] = playerData.charType;
        playerDataClass["detail"] = playerData.detail;
        playerDataClass["rare"] = playerData.rare;
        playerDataClass["spriteName"] = playerData.spriteName;
        playerDataClass["level"] = playerData.level;
        // GetFrendsData reads readerFlg back with int.Parse, so this value must stay a numeric
        // string; the comment is sent as fixed text.
        playerDataClass["readerFlg"] = "1";
        playerDataClass["comment"] = "test";
        playerDataClass["knockBack"] = playerData.knockBack;

        playerDataClass.SaveAsync((NCMBException e) =>
        {
            if (e != null)
            {
                Debug.Log("エラー playerDataClass.SaveAsync" + e);
            }
            else {
                // The id is stored only after a successful save, because only then is ObjectId
                // set; later calls reuse it to update the same row.
                ES2.Save<String>(playerDataClass.ObjectId, "NCMBPlayerDataObjId");
                // Starts only after the player row exists, because every TeamData row records this
                // ObjectId.
                teamDataSave(playerDataClass);
            }
        });

    }

    /// <summary>
    /// Finds TeamData rows whose relayPlayerObjId equals this player's id, deletes each one and
    /// removes it from the "TeamDatas" relation. It then creates one new row for each member of
    /// unit3SelectedPlayerList and adds that row to the relation. The deletes and the creates are
    /// started without waiting for one another, so their callbacks can arrive in any order.
    /// </summary>
    private void teamDataSave(NCMBObject playerDataClass)
    {
        NCMBQuery<NCMBObject> teamDataQuery = new NCMBQuery<NCMBObject>("TeamData");
        //1.で保存したプレーヤーのデータの objectID を含んだタグを検索条件に加えます。
        teamDataQuery.WhereEqualTo("relayPlayerObjId", playerDataClass.ObjectId);
        //2.の検索条件をもとに クエリ を実行します。

        teamDataQuery.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e != null)
            {
                // If the query fails, nothing is deleted and no new rows are made.
                return;
            }
            //合致したobjectが存在する場合
            else
            {
                foreach (NCMBObject obj in objList)
                {
                    // Each delete has its own callback, and only rows whose delete succeeded are
                    // removed from the relation and saved.
                    obj.DeleteAsync((NCMBException ex) =>
                    {
                        if (ex != null)
                        {
                            Debug.Log("エラー teamDataClass.DeleteAsync" + ex);
                        }
                        else
                        {
                            //削除したクラスをリレーションから削除する
                            NCMBRelation<NCMBObject> relation = playerDataClass.GetRelation<NCMBObject>("TeamDatas");
                            // A pointer built from the class name and id is enough to name the row
                            // in the relation.
                            NCMBObject obj2 = NCMBObject.CreateWithoutData("TeamData", obj.ObjectId);
                            relation.Remove(obj2);

                            //プレイヤーデータのrelation削除の保存
                            playerDataClass.SaveAsync((NCMBException exc) =>
                            {
                                if (exc != null)
                                {
                                    Debug.Log("エラー teamDataClass.SaveAsync" + exc);
                                }
                                else
                                {

                                }
                            });
                        }
                    });
                }


                //保存処理

                //チーム情報取得していたらチーム情報登録
                SelectedPlayerList selectedPlayerListParam = ES2.Load<SelectedPlayerList>("selectedPlayerList");

                // All the save callbacks below share this list. Each successful save appends its
                // id and saves the whole list again, so three members saved without error write
                // the key three times, holding 1, then 2, then 3 ids. If unit3SelectedPlayerList
                // is empty, no rows are made and this method never writes the key.
                List<string> NCMBTeamDataObjIdList = new List<string>();
                //3.について配列のデータを全て格納してください。
                foreach (PlayerParamModel playerParam in selectedPlayerListParam.unit3SelectedPlayerList)
                {
                    //TeamDataを作成
                    NCMBObject teamDataClass = new NCMBObject("TeamData");
                    // The link to the owner: the delete query above uses it, and GetFrendsData
                    // uses it to find whose team this is.
                    teamDataClass["relayPlayerObjId"] = playerDataClass.ObjectId;
                    teamDataClass["animator"] = playerParam.animator;
                    teamDataClass["charName"] = playerParam.charName;
                    teamDataClass["life"] = playerParam.life;
                    teamDataClass["atk"] = playerParam.atk;
                    teamDataClass["def"] = playerParam.def;
                    teamDataClass["speed"] = playerParam.speed;
                    teamDataClass["delay"] = playerParam.delay;
                    teamDataClass["recoveryPoint"] = playerParam.recoveryPoint;
                    teamDataClass["atkRange"] = playerParam.atkRange;
                    teamDataClass["homing"] = playerParam.homing;
                    teamDataClass["num"] = playerParam.num;
                    teamDataClass["bornCount"] = playerParam.bornCount;
                    teamDataClass["charType"] = playerParam.charType;
                    teamDataClass["detail"] = playerParam.detail;
                    teamDataClass["rare"] = playerParam.rare;
                    teamDataClass["spriteName"] = playerParam.spriteName;
                    // Team rows carry MergeCount but not level, while the player row carries level
                    // but not MergeCount; GetFrendsData reads back exactly these two sets.
                    teamDataClass["MergeCount"] = playerParam.MergeCount;
                    teamDataClass["knockBack"] = playerParam.knockBack;

                    teamDataClass.SaveAsync((NCMBException ex) =>
                    {
                        if (ex != null)
                        {
                            Debug.Log("エラー teamDataClass.SaveAsync" + ex);
                        }
                        else
                        {
                            // The relation can be added only after this save, because the row's
                            // ObjectId is unknown until then.
                            NCMBRelation<NCMBObject> relation = playerDataClass.GetRelation<NCMBObject>("TeamDatas");
                            NCMBObject obj2 = NCMBObject.CreateWithoutData("TeamData", teamDataClass.ObjectId);
                            relation.Add(obj2);

                            NCMBTeamDataObjIdList.Add(teamDataClass.ObjectId);

                            //プレイヤーデータのrelation保存
                            //relationを保存する場合は通常通りオブジェクトを直接 SaveAsync を呼び出す必要があります。
                            playerDataClass.SaveAsync((NCMBException exc) =>
                            {
                                if (exc != null)
                                {
                                    Debug.Log("エラー teamDataClass.SaveAsync" + exc);
                                }
                                else
                                {

                                }
                            });

                            // Saved inside each callback, so the stored list holds only the ids
                            // that have succeeded so far.
                            ES2.Save<string>(NCMBTeamDataObjIdList, "NCMBTeamDataObjIdList");
                        }

                    });
                }
            }
        });
    }

    /// <summary>
    /// Fills up to four panels with other players' leaders and teams. setObject is shared by every
    /// relation-query callback and counts the panels filled so far; it selects the next panel and
    /// decides when frendDataList is saved.
    /// </summary>
    public void GetFrendsData(GameObject frendData1, GameObject frendData2, GameObject frendData3, GameObject frendData4)
    {
        int setObject = 0;
        string NCMBPlayerDataObjId = string.Empty;
        if (ES2.Exists("NCMBPlayerDataObjId"))
        {
            NCMBPlayerDataObjId = ES2.Load<string>("NCMBPlayerDataObjId");
        }

        DateTime nowDate = DateTime.Now;
        nowDate.AddHours(-9);

        NCMBQuery<NCMBObject> teamDataQuery = new NCMBQuery<NCMBObject>("PlayerData");
        // Only rows whose updateDate is not later than nowDate are returned.
        teamDataQuery.WhereLessThanOrEqualTo("updateDate", nowDate);
        // Leaves out the local player's own row, once "NCMBPlayerDataObjId" is saved.
        teamDataQuery.WhereNotEqualTo("objectId", NCMBPlayerDataObjId);
        //2.の検索条件をもとに クエリ を実行します。

        teamDataQuery.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e != null)
            {
                return;
            }
            //合致したobjectが存在する場合
            else
            {

                //objListをシャッフルする
                for (int i = 0; i < objList.Count; i++)
                {
                    NCMBObject temp = objList[i];
                    // Swaps each position with a random index; the int overload of Random.Range
                    // excludes its maximum, so a list of 5 draws indices 0 to 4.
                    int randomIndex = UnityEngine.Random.Range(0, objList.Count);
                    objList[i] = objList[randomIndex];
                    objList[randomIndex] = temp;
                }


                //4個ここで切る
                int takeCount = 4;
                // Limits the picks to the rows found; with 2 rows, only two relation queries run,
                // and panels 3 and 4 are left as they were.
                if (takeCount > objList.Count)
                {
                    takeCount = objList.Count;
                }

                List<FrendData> frendDataList = new List<FrendData>();

                for (int i = 0; i < takeCount; i++)
                {
                    // One relation query is started for each pick. Replies can arrive in any
                    // order, so the panel order follows the order of the replies, not the order of
                    // the list.
                    NCMBRelation<NCMBObject> Relation = objList[i].GetRelation<NCMBObject>("TeamDatas");
                    NCMBQuery<NCMBObject> Query = Relation.GetQuery();

                    //クエリを実行
                    Query.FindAsync((List<NCMBObject> childObjList, NCMBException error) =>
                    {
                        if (error != null)
                        {

                        }
                        else
                        {
                            // A pick with no team rows fills no panel and does not advance
                            // setObject.
                            if (childObjList != null && childObjList.Count > 0)
                            {
                                //取得できた
                                FrendData frendData = new FrendData();

                                // The owner is found by matching the first team row's
                                // relayPlayerObjId against the fetched rows; if none matches,
                                // frendData.mainPlayer stays null.
                                foreach (NCMBObject viewFrendObj in objList)
                                {

                                    if (viewFrendObj.ObjectId == childObjList[0]["relayPlayerObjId"].ToString())
                                    {
                                        frendData.mainPlayer = new PlayerParamModel();
                                        frendData.mainPlayer.animator = viewFrendObj["animator"].ToString();
                                        // Every numeric field must be present and parse, or the
                                        // Parse call throws inside this callback and this panel is
                                        // not filled.
                                        frendData.mainPlayer.atk = float.Parse(viewFrendObj["atk"].ToString());
                                        frendData.mainPlayer.atkRange = float.Parse(viewFrendObj["atkRange"].ToString());
                                        frendData.mainPlayer.bornCount = int.Parse(viewFrendObj["bornCount"].ToString());
                                        frendData.mainPlayer.charName = viewFrendObj["charName"].ToString();
                                        frendData.mainPlayer.charType = int.Parse(viewFrendObj["charType"].ToString());
                                        frendData.mainPlayer.def = float.Parse(viewFrendObj["def"].ToString());
                                        frendData.mainPlayer.delay = float.Parse(viewFrendObj["delay"].ToString());
                                        frendData.mainPlayer.detail = viewFrendObj["detail"].ToString();
                                        frendData.mainPlayer.homing = float.Parse(viewFrendObj["homing"].ToString());
                                        frendData.mainPlayer.level = int.Parse(viewFrendObj["level"].ToString());
                                        frendData.mainPlayer.life = float.Parse(viewFrendObj["life"].ToString());
                                        frendData.mainPlayer.num = int.Parse(viewFrendObj["num"].ToString());
                                        frendData.mainPlayer.rare = int.Parse(viewFrendObj["rare"].ToString());
                                        frendData.mainPlayer.readerFlg = int.Parse(viewFrendObj["readerFlg"].ToString());
                                        frendData.mainPlayer.recoveryPoint = float.Parse(viewFrendObj["recoveryPoint"].ToString());
                                        frendData.mainPlayer.speed = float.Parse(viewFrendObj["speed"].ToString());
                                        frendData.mainPlayer.spriteName = viewFrendObj["spriteName"].ToString();
                                        frendData.mainPlayer.comment = viewFrendObj["comment"].ToString();
                                        frendData.mainPlayer.knockBack = int.Parse(viewFrendObj["knockBack"].ToString());
                                        break;
                                    }
                                }


                                frendData.teamPlayerList = new List<PlayerParamModel>();

                                foreach (NCMBObject teamPlayerObj in childObjList)
                                {
                                    PlayerParamModel teamPlayer = new PlayerParamModel();
                                    teamPlayer.animator = teamPlayerObj["animator"].ToString();
                                    teamPlayer.atk = float.Parse(teamPlayerObj["atk"].ToString());
                                    teamPlayer.atkRange = float.Parse(teamPlayerObj["atkRange"].ToString());
                                    teamPlayer.bornCount = int.Parse(teamPlayerObj["bornCount"].ToString());
                                    teamPlayer.charName = teamPlayerObj["charName"].ToString();
                                    teamPlayer.charType = int.Parse(teamPlayerObj["charType"].ToString());
                                    teamPlayer.def = float.Parse(teamPlayerObj["def"].ToString());
                                    teamPlayer.delay = float.Parse(teamPlayerObj["delay"].ToString());
                                    teamPlayer.detail = teamPlayerObj["detail"].ToString();
                                    teamPlayer.homing = float.Parse(teamPlayerObj["homing"].ToString());
                                    teamPlayer.life = float.Parse(teamPlayerObj["life"].ToString());
                                    teamPlayer.MergeCount = int.Parse(teamPlayerObj["MergeCount"].ToString());
                                    teamPlayer.num = int.Parse(teamPlayerObj["num"].ToString());
                                    teamPlayer.rare = int.Parse(teamPlayerObj["rare"].ToString());
                                    teamPlayer.recoveryPoint = float.Parse(teamPlayerObj["recoveryPoint"].ToString());
                                    teamPlayer.speed = float.Parse(teamPlayerObj["speed"].ToString());
                                    teamPlayer.spriteName = teamPlayerObj["spriteName"].ToString();
                                    teamPlayer.knockBack = int.Parse(teamPlayerObj["knockBack"].ToString());
                                    // Team members get an empty comment; only the leader's comment
                                    // is displayed.
                                    teamPlayer.comment = string.Empty;

                                    frendData.teamPlayerList.Add(teamPlayer);
                                }



                                // The first reply to arrive fills frendData1, the next fills
                                // frendData2, and so on.
                                if (setObject == 0)
                                {
                                    SetFrendData(frendData1, frendData);
                                    setObject++;

                                }
                                else if (setObject == 1)
                                {
                                    SetFrendData(frendData2, frendData);
                                    setObject++;

                                }
                                else if (setObject == 2)
                                {
                                    SetFrendData(frendData3, frendData);
                                    setObject++;

                                }
                                else if (setObject == 3)
                                {
                                    SetFrendData(frendData4, frendData);
                                    setObject++;


                                }

                                frendDataList.Add(frendData);
                                // frendDataList is saved only when the fourth panel is filled;
                                // with fewer than four picks that have teams, this method never
                                // saves it.
                                if (setObject == 4)
                                {
                                    ES2.Save<FrendData>(frendDataList, "frendDataList");

                                }
                            }
                            else
                            {
                                //objにデータが入ってないときここを通る
                                Debug.Log("aa");
                            }
                        }
                    });
                }

            }
        });
    }

    /// <summary>
    /// Walks only the direct children of frendObj and sets text by child name. BgImage and any
    /// unlisted child are left untouched. The panel is activated after its texts are set.
    /// </summary>
    private void SetFrendData(GameObject frendObj, FrendData frendData)
    {
        for (int i = 0; i < frendObj.transform.childCount; i++)
        {
            GameObject childObject = frendObj.transform.GetChild(i).gameObject;
            if (childObject.name == "BgImage")
            {
                continue;
            }
            else if (childObject.name == "NameText")
            {
                childObject.GetComponent<Text>().text = frendData.mainPlayer.charName;
            }
            else if (childObject.name == "LevelText")
            {
                childObject.GetComponent<Text>().text = "Lv." + frendData.mainPlayer.level.ToString();

            }
            else if (childObject.name == "BattlePointText")
            {
                // The score comes from teamPowerPoint, which counts the leader and all team
                // members.
                childObject.GetComponent<Text>().text = "戦闘力：" + teamPowerPoint(frendData).ToString();

            }
            else if (childObject.name == "CommentText")
            {
                childObject.GetComponent<Text>().text = frendData.mainPlayer.comment;
            }
        }
        frendObj.SetActive(true);

    }

    /// <summary>
    /// Each member adds life + (atk + def) / delay * num, with the division done before the
    /// multiplication. For example, a leader with life 1000, atk 20, def 10, delay 1 and num 1 adds
    /// 1030. A member with life 100, atk 5, def 5, delay 19 and num 10 adds about 105.26. The total
    /// is about 1135.26.
    /// </summary>
    private int teamPowerPoint(FrendData freandData)
    {
        float teamPoint = 0;
        PlayerParamModel mainPlayer = freandData.mainPlayer;
        teamPoint += mainPlayer.life + ((mainPlayer.atk + mainPlayer.def) / mainPlayer.delay * mainPlayer.num);

        List<PlayerParamModel> teamList = freandData.teamPlayerList;

        foreach (PlayerParamModel teamPlayer in teamList)
        {
            teamPoint += teamPlayer.life + ((teamPlayer.atk + teamPlayer.def) / teamPlayer.delay * teamPlayer.num);
        }

        // The cast drops the fraction, so 1135.26 becomes 1135.
        return (int)teamPoint;
    }


}
