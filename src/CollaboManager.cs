using UnityEngine;
using UnityEngine.SceneManagement;

public class CollaboManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape, which is also the Android back key, returns to the home scene.
		if (Input.GetKeyUp(KeyCode.Escape)) {
		    SceneManager.LoadScene("HomeScene");
		}
	}
	
	public void OpenUrl(string url) {
		Application.OpenURL(url);
	}
}
