/*
 * Plays this object's AudioSource when ButtonClickSound runs; one must be attached.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {
	
	public void ButtonClickSound(){
		GetComponent<AudioSource>().Play();
	}
	
}
