/*
 * Treats a press and release with under 10 pixels of pointer travel as a tap. A tap moves the
 * shared selection frame onto this card and looks up the card's player record by CharId in the
 * saved "getPlayerList". It then hands that record to TeamEditManager.ViewSelectPlayer. Depending
 * on ChangeEasyTeamButton, the EasySelectOut or the EasySelectIn button then sits on this card,
 * and the other is parked under CardArea at (300, 0, 0).
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TeamCard : MonoBehaviour,IPointerDownHandler ,IPointerUpHandler{
	//　ユニークID
	public int CharId;
	public GameObject SelectCharMark;
	GameObject CardArea;
	GameObject EasyTeamIn;
	GameObject EasyTeamOut;
	GameObject EasyTeamOut2;
	Vector3 startPosition;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnPointerDown( PointerEventData eventData) {
		startPosition = eventData.position;
	}
	public void OnPointerUp( PointerEventData eventData){
		float distance = Vector3.Distance(startPosition,eventData.position);
		// Screen-pixel distance; a movement of 10 or more is not a tap.
		if (distance < 10) {
			TouchTeamCard ();
		}
	}

	public void TouchTeamCard(){
		// 選択マークを移動

		if (CharId == 0) {
			// CharId 0 marks an empty card, so the tap is ignored.
			return;
		}

		if (SelectCharMark == null) {
			SelectCharMark = GameObject.Find ("FrameImage");
		}

		// Parenting without keeping world position, then zeroing the local position, centers the
		// frame on this card.
		SelectCharMark.transform.SetParent (this.gameObject.transform, false);
		SelectCharMark.transform.localPosition = new Vector3 (0f, 0f, 0f);
		// ユニークでデータを取得
		GetPlayerList list = ES2.Load<GetPlayerList> ("getPlayerList");
		PlayerParamModel playerData = null;
		// With no matching uniquId, playerData stays null and is passed on as null.
		foreach (PlayerParamModel param in list.getPlayerList) {
			if (param.uniquId == CharId) {
				playerData = param;
				break;
			}
		}

		GameObject obj = GameObject.Find ("TeamEditManager");
		obj.GetComponent<TeamEditManager> ().ViewSelectPlayer (playerData);

		CardArea = GameObject.Find ("CardArea");
		EasyTeamIn = GameObject.Find ("EasySelectIn");
		EasyTeamOut = GameObject.Find ("EasySelectOut");
		EasyTeamOut2 = GameObject.Find ("EasySelectOut2");
			

		if (obj.GetComponent<TeamEditManager> ().ChangeEasyTeamButton ()) {
			EasyTeamOut.transform.SetParent (this.gameObject.transform);
			EasyTeamOut.transform.position = this.transform.position;

			EasyTeamIn.transform.SetParent (CardArea.transform);
			EasyTeamIn.transform.position = new Vector3 (300f, 0f, 0f);
			// EasySelectOut2 is moved away in both branches.
			EasyTeamOut2.transform.position = new Vector3 (300f, 0f, 0f);
		} else {
			EasyTeamOut.transform.SetParent (CardArea.transform);
			EasyTeamOut.transform.position = new Vector3 (300f, 0f, 0f);

			EasyTeamIn.transform.SetParent (this.gameObject.transform);
			EasyTeamIn.transform.position = this.transform.position;
					
			EasyTeamOut2.transform.position = new Vector3 (300f, 0f, 0f);
		}




	}

}
