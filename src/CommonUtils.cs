/*
 * Returns false, after logging, only when the device reports no network reachability.
 */
using UnityEngine;

public class CommonUtils {
	public static bool CheckNetWork() {
		NetworkReachability reachability = Application.internetReachability;
		if (reachability == NetworkReachability.NotReachable) {
			Debug.Log ("ネットワークには到達不可");
			return false;
		}
		return true;
	}
}
