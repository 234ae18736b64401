using UnityEngine;

public class CommonUtils {
	public static bool CheckNetWork() {
		NetworkReachability isReachable = Application.internetReachability;
		// Only NotReachable fails; any carrier or local network counts as reachable.
		if (isReachable == NetworkReachability.NotReachable) {
			Debug.Log ("ネットワークには到達不可");
			return false;
		}
		return true;
	}
}
