/*
 * When this card is pressed, it finds the saved player whose uniquId matches CharId and passes it
 * to the scene's TeamEditManager for display. It then moves the EasySelectOut2 object onto the
 * card and moves EasySelectIn and EasySelectOut to (300, 0, 0).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SelectedTeamCard : MonoBehaviour
  , IPointerDownHandler
{
    public int CharId;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GetPlayerList list = ES2.Load<GetPlayerList>("getPlayerList");

        // If no uniquId matches, this stays null and is passed to ViewSelectPlayer as null.
        PlayerParamModel SelectPlayer = null;

        foreach (PlayerParamModel param in list.getPlayerList)
        {
            if (param.uniquId == CharId)
            {
                SelectPlayer = param;
                // The loop stops at the first match, so with duplicate ids the earliest entry is
                // used.
                break;
            }
        }

        GameObject teamEditManager = GameObject.Find("TeamEditManager");
        teamEditManager.GetComponent<TeamEditManager>().ViewSelectPlayer(SelectPlayer);
        teamEditManager.GetComponent<TeamEditManager>().ViewSelectChar();

        GameObject easyTeamOut2 = GameObject.Find("EasySelectOut2");
        easyTeamOut2.transform.position = this.transform.position;

        GameObject easyTeamIn = GameObject.Find("EasySelectIn");
        GameObject easyTeamOut = GameObject.Find("EasySelectOut");
        // Either branch sets both objects to (300, 0, 0).
        if (teamEditManager.GetComponent<TeamEditManager>().ChangeEasyTeamButton())
        {
            easyTeamOut.transform.position = new Vector3(300, 0, 0);
            easyTeamIn.transform.position = new Vector3(300, 0, 0);
        }
        else
        {
            easyTeamOut.transform.position = new Vector3(300, 0, 0);
            easyTeamIn.transform.position = new Vector3(300, 0, 0);
        }

    }


}
