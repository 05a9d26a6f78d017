using UnityEngine;

public class Rotate : MonoBehaviour {
	

	public float rotateStep;

	Vector3 rotateVector;
	
	// Update is called once per frame
	void Update () {
		rotateVector = new Vector3(0,0,rotateStep);

		// rotateStep is in degrees per second about local Z, so it doesn't depend on frame rate.
		transform.Rotate (rotateVector * Time.deltaTime);
	}
}
