/*
 * Clears the shared input and the game-over flag, then moves on. From StartingScene it goes to car
 * selection; otherwise it loads build index selectedMap + 1 asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GlobalInput.steering = 0;
		GlobalInput.go = 0;
		GlobalInput.handBrake = false;
        CurrentPlay.gameOver = false;
        StartCoroutine("StartLoading");
	}

	IEnumerator StartLoading(){
        if (Application.loadedLevelName == "StartingScene")
        {
            Application.LoadLevel("CarSelectionScene");
            yield break;
        }
        else {
            // A selected map of 10 loads nothing, so play stays in this scene.
            if (CurrentPlay.selectedMap == 10)
                yield break;

            // For example, selectedMap 2 loads build index 3.
            AsyncOperation async = Application.LoadLevelAsync(CurrentPlay.selectedMap+1);
            yield return async;
        }
		
	}

}
