using UnityEngine;

public class LookAt : MonoBehaviour {

	public Transform target;





	// Update is called once per frame
	void Update () {
		// The target must be assigned in the Inspector.
		transform.LookAt(target);
	}
}
