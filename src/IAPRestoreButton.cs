using UnityEngine;
using UnityEngine.Analytics;

public class IAPRestoreButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// 広告除去
    /// </summary>
    public void PushNoAdKakin()
    {
        Debug.Log("リストア 課金 広告除去");

        Analytics.CustomEvent("リストア 課金 広告除去");
        // PlayerPrefs keeps the flag across app restarts, and restoring again just writes 1 again.
        PlayerPrefs.SetInt("noAdFlg", 1);
    }

}
