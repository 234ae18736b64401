/*
 * Serializable data holder for one story row, with no logic.
 */
using UnityEngine;

[System.Serializable]
public class StoryModel
{
	public int StoryNo;
	public string CharName;
	public string CharFace;
	public string Event;
	public string Mgs;
	public string Move;
	public string Vector;
}
