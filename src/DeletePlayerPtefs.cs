using UnityEngine;

public class DeletePlayerPtefs : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Wipes every saved PlayerPrefs key, gold included, each time this object starts.
		PlayerPrefs.DeleteAll();
	}
	
}
