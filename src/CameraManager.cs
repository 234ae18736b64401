using UnityEngine;
using DG.Tweening;

/// <summary>
/// Camera that follows a player unit and glides to the nearest living one when the target is lost.
/// </summary>
public class CameraManager : MonoBehaviour {
	public GameObject target;
	GameObject tmpTarget;
	public GameObject mainManager;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (mainManager.GetComponent<MainManager>().isPlay) {
			// 敵見失ったらほかの敵を発見する。
			// tmpTarget is held only while a glide runs, so one glide starts at a time.
			if (null == tmpTarget && (null == target || (target.GetComponent<Player2>() != null && target.GetComponent<Player2>().isDead))) {
				// 敵探す
				GameObject target2 = serchTag (gameObject, "Player"); //ターゲットキャラ
				if (target2 == null) {
					return;
				}
				tmpTarget = target2;
				// The target is only swapped after the 0.3 second tween completes, so LateUpdate
				// does not snap during the glide.
				transform.DOLocalMove (new Vector3 (target2.transform.position.x, target2.transform.position.y - 1, -10), 0.3f).OnComplete(changeTarget); 
			}
		}
	}
	// カメラの動きに合わせるように
	private void changeTarget() {
		target = tmpTarget;
		tmpTarget = null;
	}
	// Updateの後に呼ばれるメソッド 移動はこっちのメソッドで実行
	void LateUpdate () {
		if (mainManager.GetComponent<MainManager>().isPlay) {
			if (null != target && null == tmpTarget) {
				// Keeps the camera one unit below the target at z -10 so the sprites stay in view.
				transform.position = new Vector3(target.transform.position.x, target.transform.position.y-1, -10);
			}
		}
	}
	/**
	 * NOWから指定のタグを探す
	 */
	GameObject serchTag(GameObject nowObj, string tagName){
		float tmpDis = 0;
		float nowDis = 0;
		GameObject targetObj = null;
		
		//タグ指定されたものを配列に格納
		GameObject[] taggedObj = GameObject.FindGameObjectsWithTag(tagName);
		foreach(GameObject obj in taggedObj){
			if (obj.GetComponent<Player2>() != null) {
				if (obj.GetComponent<Player2>().isDead) { // 死んでいるキャラは探さない
					continue;
				}
			}
			tmpDis = Vector3.Distance(obj.transform.position, nowObj.transform.position);
			// A zero distance counts as unset, so ties at the camera position can be replaced.
			if(nowDis == 0 || nowDis > tmpDis){
				nowDis = tmpDis;
				targetObj = obj;
			} 
		}
		return targetObj;
	}
}
