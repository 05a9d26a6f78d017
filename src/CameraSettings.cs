/*
 * Only holds distance and height values; it has no behaviour of its own.
 */
using UnityEngine;

public class CameraSettings : MonoBehaviour {
    public float distance;
    public float height;
}
