/*
 * Shows a joining screen while a multiplayer match connects, and gives up after 25 seconds or on
 * cancel unless the World03 scene is already loaded.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerLoading : MonoBehaviour {

	public static int gameMode;

	public GameObject joiningCanvas;
	public GameObject failedCanvas;

	// Use this for initialization
	void Awake () {
        // Falls back to car 0 when the selected car's lock value is 0.
        if (GameSave.locks[CurrentPlay.selectedCar] == 0)
        {
            CurrentPlay.selectedCar = 0;
        }
		
		AdMobManager.HideBanner ();
		joiningCanvas.SetActive (true);
		failedCanvas.SetActive (false);
		StartCoroutine ("Timedout");
	}

	public void CancelButton(){
		if (Application.loadedLevelName != "World03") {
			StartCoroutine ("Failed");
		}
	}

	IEnumerator Timedout(){
		yield return new WaitForSeconds (25);
		if (Application.loadedLevelName != "World03") {
			StartCoroutine ("Failed");
		}	
	}

	/// <summary>
	/// Shows the failure canvas for 2 seconds, leaves any connected room, then returns to car
	/// selection.
	/// </summary>
	IEnumerator Failed(){
		joiningCanvas.SetActive (false);
		failedCanvas.SetActive (true);
		yield return new WaitForSeconds (2);
		if (Application.loadedLevelName != "World03") {
			
			if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() && 
			   GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected()){
				
				GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom();
			}
			Application.LoadLevel ("CarSelectionScene");
		}
	}

}
