using UnityEngine;

public class CarCamera : MonoBehaviour {
	//To be attached with CameraSettings, follows the car from behind
	public Transform car;	//set by the CameraTargets once the car exists

	void LateUpdate () {
		if (car == null) {
			return;
		}
		CameraSettings settings = GetComponent<CameraSettings> ();	//the distance behind and the height above the car
		transform.position = car.position - car.forward * settings.distance + Vector3.up * settings.height;
		transform.LookAt (car);
	}
}
