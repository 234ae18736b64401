/*
 * Shows this object at the camera's position when the scene starts, then moves it far away half a
 * second later.
 */
using UnityEngine;

public class LoadImage : MonoBehaviour
{

	private GameObject cameraObj;

	void Awake() {
	}

	void Start()
	{
		//タグからカメラの高さ
		cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
		MoveCenterLoadImage();
		Invoke("MoveAwayLoadImage", 0.5f);
	}

	void Update()
	{
	}

	public void MoveAwayLoadImage()
	{
		this.gameObject.transform.position = new Vector3(0, 10000, 0);
	}

	public void MoveCenterLoadImage()
	{
		// Keeps the camera's x and y but fixes z at 10.
		this.gameObject.transform.position = new Vector3(cameraObj.transform.position.x, cameraObj.transform.position.y, 10);
	}
	
}
