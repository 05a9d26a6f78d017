using UnityEngine;
using System.Collections;

public class DetachTimer : MonoBehaviour {
	//To be Attached to a child of an object with rigidbody//To use to Detach a child's Child after a specified time
	public float seconds;
	// Use this for initialization
	void Start () {
		StartCoroutine ("Detach");	//Star the Coroutine
	}

	IEnumerator Detach() {
		
		yield return new WaitForSeconds(seconds);//Yeild on Wait for seconds
		// From here the child no longer follows its parent's motion.
		transform.SetParent(null);				//After that yeild function is done detach the child from the Parent
	}

}
