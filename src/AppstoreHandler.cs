using UnityEngine;

/// <summary>
/// Opens the app's store page on device; the editor path only logs.
/// </summary>
public class AppstoreHandler : MonoBehaviour {

	public void openAppInStore(string appID) {
		if( !Application.isEditor ) {
			Application.OpenURL("market://details?id=" + appID);
		} else{
			Debug.Log("AppstoreHandler:: Cannot open Appstore in Editor.");
		}
	}


	public void appstoreClosed() {
		Debug.Log("AppstoreHandler:: Appstore closed.");
	}

}
