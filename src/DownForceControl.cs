using UnityEngine;

public class DownForceControl : MonoBehaviour {

	public Transform centarDF, frontDF, rearDF, welPosFR, welPosFL, welPosRR, welPosRL;
	public float centarForcePower, frontForcePower, rearForcePower, wheelForcePower;	//To provide an Proper Artificial Acceleration to the Car when in different states
	
	void FixedUpdate () {
		//Accumalate all the forces and add it to the rigidbody of the object attached
		GetComponent<Rigidbody>().AddForceAtPosition (centarForcePower * 500 * Vector3.down, centarDF.position);
		GetComponent<Rigidbody>().AddForceAtPosition (frontForcePower * 500 * Vector3.down, frontDF.position);
		GetComponent<Rigidbody>().AddForceAtPosition (rearForcePower * 500 * Vector3.down, rearDF.position);
		GetComponent<Rigidbody>().AddForceAtPosition (wheelForcePower * 500 * Vector3.down, welPosFL.position);
		GetComponent<Rigidbody>().AddForceAtPosition (wheelForcePower * 500 * Vector3.down, welPosFR.position);
		GetComponent<Rigidbody>().AddForceAtPosition (wheelForcePower * 500 * Vector3.down, welPosRL.position);
		GetComponent<Rigidbody>().AddForceAtPosition (wheelForcePower * 500 * Vector3.down, welPosRR.position);
	}
}
