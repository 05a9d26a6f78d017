/*
 * Each LateUpdate, it waits until CurrentPlay has a car. It then passes the car to CarCamera and
 * AutoCam on this object and enables AutoCam.
 */
using UnityEngine;

public class CameraTargets : MonoBehaviour {
    bool set;
    void Start() {

    }

    void LateUpdate() {
        if (!set) {
            if (CurrentPlay.currentCarTransform != null) {
                this.GetComponent<CarCamera> ().car = CurrentPlay.currentCarTransform;
                this.GetComponent<AutoCam> ().SetTarget (CurrentPlay.currentCarTransform);
                this.GetComponent<AutoCam> ().enabled = true;
                // Once set, the hand-over never runs again, even if the car changes.
                set = true;
            }
        }
    }
}
