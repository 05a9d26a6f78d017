/*
 * Each LateUpdate, the camera is placed at a height above the target, offset horizontally
 * according to the target's rotation, and aimed at the target. The offsets ease toward their
 * targets faster as the car moves faster.
 */
using UnityEngine;

public class CameraControl_3 : MonoBehaviour {

    public Transform target;
    public float xOffset;
    public float yOffset;
    public float zOffset;
    public float smooth;
    
    public AnimationCurve xCurve;
    public AnimationCurve zCurve;
    public AnimationCurve mapRotation;

    public float carRotation;

    public void Start()
    {
        xCurve = new AnimationCurve();
        zCurve = new AnimationCurve();
        mapRotation = new AnimationCurve();

        // This maps -1..1 to 0..360 degrees, the range that the two offset curves are keyed on.
        mapRotation.AddKey(-1f,0f);
        mapRotation.AddKey(1f,360f);



        xCurve.AddKey(0f, 0f);
        xCurve.AddKey(90f, 20f);
        xCurve.AddKey(180f, 0f);
        xCurve.AddKey(270f, -20f);
        xCurve.AddKey(361f, 0f);

        zCurve.AddKey(0f, 20f);
        zCurve.AddKey(90f, 0f);
        zCurve.AddKey(180f, -20f);
        zCurve.AddKey(270f, 0f);
        zCurve.AddKey(361f, 20f);

    }

    public void LateUpdate()
    {
        carRotation = target.rotation.y;

        // At 15 m/s the lerp factor is 1 × deltaTime; a stationary car gives factor 0, so the
        // offsets freeze.
        smooth = target.GetComponent<Rigidbody>().velocity.magnitude / 15;

        // rotation.y is the quaternion component in -1..1, not an Euler angle: y = 0 maps to 180,
        // which gives x 0 and z -20.
        xOffset = Mathf.Lerp(xOffset, xCurve.Evaluate(mapRotation.Evaluate(target.rotation.y)), smooth * Time.smoothDeltaTime);
        zOffset = Mathf.Lerp(zOffset, zCurve.Evaluate(mapRotation.Evaluate(target.rotation.y)), smooth * Time.smoothDeltaTime);

        Vector3 newPos = new Vector3(target.position.x + xOffset, yOffset, target.position.z + zOffset);

        this.transform.position = newPos;
        this.transform.LookAt(target);
    }
}
