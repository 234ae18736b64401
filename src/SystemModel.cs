/*
 * Plain data holder for saved system progress: cleared tutorial and story markers, gacha and
 * endress levels, card slot and limit settings, and an ad flag.
 */
using UnityEngine;

public class SystemModel
{
	public int clearTutorialNo;
	public string clearStory;
	public string clearEasyStory;
	public string clearNomalStory;
	public string clearHardStory;
	public bool isAllClear;
	public string gachaLevel;
	public int endressLv;

	public bool teamCardSlot4;
	public bool teamCardSlot5;
	public int maxCardNum;

	public string lastFreeCardDelDate;

	public bool isDeleteAdFlg;

}
