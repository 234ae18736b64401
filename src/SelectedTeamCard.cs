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
        // Reloaded from the save on every tap, so the lookup sees the last saved list.
        GetPlayerList List = ES2.Load<GetPlayerList>("getPlayerList");

        PlayerParamModel SelectPlayer = null;

        // The first entry whose uniquId equals CharId wins; if none matches, null is passed to
        // ViewSelectPlayer.
        foreach (PlayerParamModel i in List.getPlayerList)
        {
            if (i.uniquId == CharId)
            {
                SelectPlayer = i;
                break;
            }
        }

        GameObject Work = GameObject.Find("TeamEditManager");
        Work.GetComponent<TeamEditManager>().ViewSelectPlayer(SelectPlayer);
        Work.GetComponent<TeamEditManager>().ViewSelectChar();

        GameObject Work2 = GameObject.Find("EasySelectOut2");
        // Places the highlight marker on this card by copying its world position.
        Work2.transform.position = this.transform.position;

        GameObject In = GameObject.Find("EasySelectIn");
        GameObject Out = GameObject.Find("EasySelectOut");
        if (Work.GetComponent<TeamEditManager>().ChangeEasyTeamButton())
        {
            Out.transform.position = new Vector3(300, 0, 0);
            In.transform.position = new Vector3(300, 0, 0);
        }
        else
        {
            Out.transform.position = new Vector3(300, 0, 0);
            In.transform.position = new Vector3(300, 0, 0);
        }

    }


}
