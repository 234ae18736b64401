/*
 * Keeps an Animator's four direction bools in step with the vector string. Start sets them once,
 * and Update repeats this every frame, so a SetVector call takes effect on the next frame. Any
 * value other than up, down, left or right leaves the bools as they were.
 */
using UnityEngine;

public class StoryPlayer : MonoBehaviour {
	public string vector;
	private Animator animator;

	// Use this for initialization
	void Start () {
		// Update uses this field, so the object needs an Animator; otherwise the SetBool calls
		// throw.
		animator = GetComponent<Animator>();
		if(vector == "up"){
			animator.SetBool ("WorkUp", true);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
		} else if (vector == "down") {
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", true);
		} else if (vector == "left") {
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", true);
			animator.SetBool ("WorkDown", false);
		} else if (vector == "right") {
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", true);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
		}
	}

	// Update is called once per frame
	void Update () {
		if(vector == "up"){
			animator.SetBool ("WorkUp", true);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
		} else if (vector == "down") {
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", true);
		} else if (vector == "left") {
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", false);
			animator.SetBool ("WorkLeft", true);
			animator.SetBool ("WorkDown", false);
		} else if (vector == "right") {
			animator.SetBool ("WorkUp", false);
			animator.SetBool ("WorkRight", true);
			animator.SetBool ("WorkLeft", false);
			animator.SetBool ("WorkDown", false);
		}
	}

	/// <summary>
	/// StoryManager passes a row's Vector column here.
	/// </summary>
	public void SetVector(string vector) {
		this.vector = vector;
	}
}
