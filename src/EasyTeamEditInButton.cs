/*
 * Counts a press and release less than 5 screen pixels apart as a tap, and only then calls
 * PushInTeam on the TeamEditManager found at Start. Longer drags do nothing, so dragging in a
 * scroll view does not trigger it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EasyTeamEditInButton : MonoBehaviour,IPointerUpHandler,IPointerDownHandler {
	
	private GameObject teamEditManager;
	Vector3 startPosition;
	// Use this for initialization
	void Start () {
		teamEditManager = GameObject.Find("TeamEditManager");
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		startPosition = eventData.position;
	}
	
	public void OnPointerUp (PointerEventData eventData)
	{
		float distance = Vector3.Distance(startPosition,eventData.position);
		if (distance < 5) {
			teamEditManager.GetComponent<TeamEditManager>().PushInTeam();
		}
	}
}
