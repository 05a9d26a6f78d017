using UnityEngine;

public class PreGameSetup : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Reloads only the lockAds flag, for scenes where GameSave.Start hasn't run.
        GameSave.lockAds = PlayerPrefs.GetInt("lockAds");
    }
    
}
