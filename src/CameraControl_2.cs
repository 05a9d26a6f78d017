/*
 * Each frame, this object is placed at height 1 directly over the current car, and the car is
 * re-read every frame.
 */
using UnityEngine;

public class CameraControl_2 : MonoBehaviour {

    public Transform target;

    public void Start()
    {
        target = CurrentPlay.currentCarTransform;
    }

    public void Update()
    {
        target = CurrentPlay.currentCarTransform;
        Vector3 newPos = new Vector3(target.position.x, 1, target.position.z);
        this.transform.position = newPos;
    }
}
