/*
 * Plays one stage's story scene row by row from the EventData asset, then loads BattleScene. Awake
 * picks which stage backdrops show. Start reads the saved player name and the stage's sheet.
 * Update types out the current line and moves on after a click or an idle delay. SetNextSentence
 * consumes one row: event rows (Stage, Particle, Animator, BGM, SE) act and return without text,
 * and other rows set speaker, face, movement and the next line. While the move or particle
 * coroutines hold isDisabled, Update ignores everything but Escape until isDisabledFalse runs
 * through Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class StoryManager : MonoBehaviour
{
	/// <summary>
	/// Seconds per character; a 20-character line at 0.05 takes 1 second to type out.
	/// </summary>
	[SerializeField, Range (0.001f, 0.3f)]
	float intervalForCharDisplay = 0.05f;

	EventData eventData;
	EventData.Sheet eventDataSheet;

	public string[] sentences;
	[SerializeField] Text uiText;
	int currentSentenceNum = 0;
	string currentSentence = string.Empty;
	float timeUntilDisplay = 0;
	float timeBeganDisplay = 1;
	/// <summary>
	/// Starting at -1 makes the first Update write the text even when zero characters are due.
	/// </summary>
	int lastUpdateCharCount = -1;

	public GameObject charNameText;
	public GameObject faceImage;

	public int stageNo;
	string playerName;

	bool isDisabled = false;
	float autoSkipTime = 0;

	/// <summary>
	/// Every Stage-tagged object whose name contains this stage's name; Stage event rows switch
	/// among these.
	/// </summary>
	List<GameObject> targetStages = new List<GameObject>();
	/// <summary>
	/// Once set, a click or more than 3 idle seconds loads the battle.
	/// </summary>
	bool eventComp = false;

	public GameObject LoadImage;

	void Awake()
	{
		// A StageNo of 1 keeps the stageNo set in the inspector.
		if (MainManager.StageNo != 1) {
			stageNo = MainManager.StageNo;
		}
		GameObject[] stages = GameObject.FindGameObjectsWithTag("Stage");
		for (int i = 0; i < stages.Length; i++) {
			// For stageNo 3, "Stage3" stays active, other names containing "Stage3" are listed but
			// hidden, and the rest are hidden.
			if (stages [i].name.Contains ("Stage" + stageNo)) {
				targetStages.Add (stages [i]);
				if (stages [i].name == "Stage" + stageNo) {
					stages [i].SetActive (true);
				} else {
					stages [i].SetActive (false);
				}
			} else {
				stages [i].SetActive (false);
			}
		}

	}

	void Start ()
	{
		PlayerParamModel playerData = ES2.Load<PlayerParamModel>("playerData");
		playerName = playerData.charName;

		eventData = Resources.Load ("EventData") as EventData;
		// Sheets start at stage 2: stageNo 2 reads sheets[0], stageNo 5 reads sheets[3].
		eventDataSheet = eventData.sheets [stageNo - 2];
		Invoke ("SetNextSentence", 0.5f);
	}

	void Update ()
	{
		// Escape is checked before the isDisabled guard, so it leaves even during a move or
		// particle pause.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			SceneManager.LoadScene("HomeScene");
		}
		if (isDisabled) {
			return;
		}

		// eventComp is set when the last row starts, so a click while that line is still typing
		// already loads the battle; otherwise the idle timer grows only once display is complete,
		// giving 3 seconds after the last line.
		if (eventComp && Input.GetMouseButtonDown (0) || eventComp && autoSkipTime > 3) {
			LoadImage.GetComponent<LoadImage> ().MoveCenterLoadImage ();
			MainManager.simulateUnitNo = 0;
			MainManager.StageNo = stageNo;
			SceneManager.LoadScene ("BattleScene");
		}
		if (IsDisplayComplete ()) {
			autoSkipTime += Time.deltaTime;
			// Rows that set autoSkipTime to 3 pass the 2.5 threshold on the next complete frame
			// and advance at once.
			if ((currentSentenceNum < eventDataSheet.list.Count && Input.GetMouseButtonDown (0)) || (currentSentenceNum < eventDataSheet.list.Count && autoSkipTime > 2.5f)) {
				autoSkipTime = 0;
				SetNextSentence ();
			} else if (eventDataSheet.list.Count <= currentSentenceNum) {
				// The sheet is used up, also when its last row was an event row.
				eventComp = true;
			}
		} else if (Input.GetMouseButtonDown (0)) {
			// A zero duration drives the clamp below to 1 and makes IsDisplayComplete true, so the
			// whole line shows.
			timeUntilDisplay = 0;
		}

		// Elapsed share of the duration times the length: 20 characters over 1 second, 0.5 seconds
		// in, gives 10.
		int displayCharCount = (int)(Mathf.Clamp01((Time.time - timeBeganDisplay) / timeUntilDisplay) * currentSentence.Length);

		if (displayCharCount != lastUpdateCharCount) {
			uiText.text = currentSentence.Substring (0, displayCharCount);
			lastUpdateCharCount = displayCharCount;
		}
	}

	void SetNextSentence()
	{
		if (isDisabled) {
			return;
		}

		// Update calls this only while currentSentenceNum is below the row count.
		EventData.Param param = eventDataSheet.list [currentSentenceNum];
		string setCharName = param.CharName;
		string charObjName = param.CharObj;
		string charFace = param.CharFace;
		string eventType = param.Event;
		string moveType = param.Move;
		string vectorInfo = param.Vector;
		string transInfo = param.Transform;

		// Rows naming no scene object give null here; Animator rows need the object, text rows
		// skip the speaker step.
		GameObject charObj = GameObject.Find (charObjName);

		// Event rows advance the index without touching the text or timers, so the previous line
		// stays complete and Update moves on by click or idle timer.
		if (eventType == "Stage") {
			for (int i = 0; i < targetStages.Count; i++) {
				if (targetStages[i].name == param.Msg) {
					targetStages [i].SetActive (true);
				} else {
					targetStages [i].SetActive (false);
				}
			}
			currentSentenceNum++;
			return;
		}else if (eventType == "Particle") {
			StartCoroutine (DoParticle (charObjName, param.Msg));
			currentSentenceNum++;
			return;
		}		
		if (eventType == "Animator") {
			if (param.Msg == "ON") {
				charObj.GetComponent<Animator> ().enabled = true;
			} else {
				charObj.GetComponent<Animator> ().enabled = false;
			}
			currentSentenceNum++;
			return;
		}
		if (eventType == "BGM") {
			SoundManager.Instance.Invoke (param.Msg, 0);
			currentSentenceNum++;
			// 3 is past the 2.5 threshold, so the next row follows on the next frame.
			autoSkipTime = 3;
			return;
		}
		if (eventType == "SE") {
			SoundManager.Instance.Invoke (param.Msg, 0);
			currentSentenceNum++;
			autoSkipTime = 3;
			return;
		}

		// Without a scene object, the name and face keep the previous speaker's.
		if (charObj != null) {
			if (charObj.GetComponent<StoryPlayer> () != null) {
				charObj.GetComponent<StoryPlayer> ().SetVector (vectorInfo);
			}

			// Move sets isDisabled before its first yield, so input pauses at once when the row
			// has a positive time.
			StartCoroutine( Move (moveType, transInfo, charObjName));
			if (charObjName == "Player1") {
				setCharName = playerName;
			}
			charNameText.GetComponent<Text> ().text = setCharName;

			faceImage.GetComponent<Image> ().sprite = Resources.Load ("Sprites/" + charFace , typeof(Sprite)) as Sprite;
		}

		currentSentence = param.Msg.Replace("{name}",playerName);
		// A line of one full-width space acts as a pause that advances as soon as it has typed.
		if (currentSentence == "　") {
			autoSkipTime = 3;
		}
		timeUntilDisplay = currentSentence.Length * intervalForCharDisplay;

		timeBeganDisplay = Time.time;

		currentSentenceNum++;
		// Zero matches the emptied text, so Update redraws only once a character is due.
		lastUpdateCharCount = 0;
		uiText.text = string.Empty;

		// A sheet ending in an event row has eventComp set by Update instead.
		if (eventDataSheet.list.Count <= currentSentenceNum) {
			eventComp = true;
		}
	}

	bool IsDisplayComplete()
	{
		return Time.time > timeBeganDisplay + timeUntilDisplay;
	}


	/// <summary>
	/// Each of the first three comma parts gives the text after its first colon, e.g.
	/// "x:1,y:-0.5,t:2" moves by (1, -0.5) over 2 seconds; fewer parts or a part without a colon
	/// throws.
	/// </summary>
	IEnumerator Move(string move, string transform, string objName) {
		string[] moves = move.Split (',');
		string x = moves [0].Split (':') [1];
		string y = moves [1].Split (':') [1];
		string time = moves [2].Split (':') [1];

		string transType = "Scale";
		string tx = "0";
		string ty = "0";
		string ttime = "0";
		// "-" means no transform; otherwise four parts, the type before the first part's colon,
		// e.g. "Rotate:0,x:0,y:90,t:1".
		if (transform != "-") {
			string[] transforms = transform.Split (',');
			transType = transforms [0].Split (':') [0];
			tx = transforms [1].Split (':') [1];
			ty = transforms [2].Split (':') [1];
			ttime = transforms [3].Split (':') [1];
		}



		// The pause uses the longer time: a 1-second move with a 2-second transform locks input
		// for 2 seconds after the 0.5 seconds of waits.
		if (float.Parse (time) < float.Parse (ttime)) {
			time = ttime;
		}
		if (float.Parse(time) > 0) {
			isDisabled = true;
			yield return null;
		}
		yield return new WaitForSeconds (0.3f);

		GameObject charObj = GameObject.Find (objName);
		// The target is the world position plus the offset, taken over the row's own move time.
		charObj.transform.DOMove (new Vector3(charObj.transform.position.x + float.Parse(x) , charObj.transform.position.y + float.Parse(y), charObj.transform.position.z), float.Parse(moves [2].Split (':') [1])).SetEase(Ease.Linear);
		if (transform == "-") {
			yield return null;
		} else {

			if (transType == "Scale") {
				foreach (GameObject target in GameObject.FindGameObjectsWithTag(objName)) {
					target.transform.DOScale (new Vector3 (target.transform.localScale.x + float.Parse (tx), target.transform.localScale.y + float.Parse (ty), target.transform.localScale.z + float.Parse (ty)), float.Parse (ttime));
				}
			} else if (transType == "Rotate") {
				GameObject target = GameObject.Find (objName);
				// Rotate sets an absolute z angle from the y value, while Scale adds to the
				// current scale.
				target.transform.DORotate (new Vector3 (0, 0, float.Parse (ty)), float.Parse (ttime), RotateMode.Fast);
			}
		}

		yield return new WaitForSeconds (0.2f);
		if (float.Parse(time) > 0) {
			// isDisabledFalse is invoked by name, so renaming that method stops input from
			// returning.
			Invoke ("isDisabledFalse", float.Parse(time));
		}


	}
	/// <summary>
	/// Applies only Scale transforms, with the same pause pattern as Move; other types do nothing.
	/// </summary>
	IEnumerator Transform(string transform, string objName) {
		if (transform == "-") {
			yield return null;
		} else {
			string[] transforms = transform.Split (',');
			string transType = transforms [0].Split (':') [0];
			string x = transforms [1].Split (':') [1];
			string y = transforms [2].Split (':') [1];
			string time = transforms [3].Split (':') [1];

			if (transType == "Scale") {
				if (float.Parse (time) > 0) {
					isDisabled = true;
					yield return null;
				}
				yield return new WaitForSeconds (0.3f);
				foreach (GameObject target in GameObject.FindGameObjectsWithTag(objName)) {
					target.transform.DOScale (new Vector3 (target.transform.localScale.x + float.Parse (x), target.transform.localScale.y + float.Parse (y), target.transform.localScale.z), float.Parse (time));
				}

				yield return new WaitForSeconds (0.2f);
				if (float.Parse(time) > 0) {
					Invoke ("isDisabledFalse", float.Parse (time));
				}
			}
		}
	}

	/// <summary>
	/// Input stays paused about one second: half waited here, then half before isDisabledFalse.
	/// </summary>
	IEnumerator DoParticle(string objName, string isOn) {
		isDisabled = true;
		GameObject charObj = GameObject.Find (objName);
		if (isOn == "ON") {
			charObj.GetComponent<ParticleSystem> ().Play();
			yield return new WaitForSeconds (0.5f);
		} else {
			charObj.GetComponent<ParticleSystem> ().Stop();
			yield return new WaitForSeconds (0.5f);
		}
		Invoke ("isDisabledFalse", 0.5f);
	}

	void isDisabledFalse() {
		isDisabled = false;
	}
	/// <summary>
	/// Leaves the way the story's end does, skipping any remaining rows.
	/// </summary>
	public void PushSkipButton() {
		LoadImage.GetComponent<LoadImage> ().MoveCenterLoadImage ();
		MainManager.simulateUnitNo = 0;
		MainManager.StageNo = stageNo;
		SceneManager.LoadScene ("BattleScene");
	}
}
