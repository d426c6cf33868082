using UnityEngine;

/// <summary>
/// Store opening does nothing on device; only the editor path logs.
/// </summary>
public class AppstoreHandler : MonoBehaviour {

	public AppstoreHandler() {
	}

	public void openAppInStore(string appID) {
		if( !Application.isEditor ) {

		} else{
			Debug.Log("AppstoreHandler:: Cannot open Appstore in Editor.");
		}
	}


	public void appstoreClosed() {
		Debug.Log("AppstoreHandler:: Appstore closed.");
	}

}
