using UnityEngine;

public class WheelScript : MonoBehaviour {
	//To be attached to each wheel model, the car engines set its rpm from its WheelCollider every frame
	public float rpm;

	void Update () {
		transform.Rotate (new Vector3 (rpm / 60 * 360, 0, 0) * Time.deltaTime);	//spin the model rpm turns a minute
	}
}
