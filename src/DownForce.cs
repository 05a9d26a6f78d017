using UnityEngine;

public class DownForce : MonoBehaviour {

	public float force;						// To Add an artifical acceleration to the car in realtime
	public Transform forcePosition;			//Position of the force
	
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {		//Add an Artificial Acceleration to the car constantly when called
		// force is applied along world down at forcePosition on every physics step.
		GetComponent<Rigidbody>().AddForceAtPosition (Vector3.down * force, forcePosition.position);
	}
}
