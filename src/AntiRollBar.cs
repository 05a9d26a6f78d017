/*
 * Each physics step, this measures how far the left and right wheels of one axle have compressed.
 * It then pushes the two sides in opposite directions by an amount proportional to the difference,
 * so that body roll is reduced.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour {

    public WheelCollider wheelColR;
    public WheelCollider wheelColL;
    public float antiRoll = 5000f;

    void FixedUpdate()
    {
        WheelHit hit;
        // A wheel off the ground keeps 1.0, which counts as fully extended.
        float travelL = 1.0f;
        float travelR = 1.0f;

       
        bool groundedL= wheelColL.GetGroundHit(out hit);
        if (groundedL)
            travelL = (-wheelColL.transform.InverseTransformPoint(hit.point).y - wheelColL.radius) / wheelColL.suspensionDistance;


        bool groundedR = wheelColR.GetGroundHit(out hit);
        if (groundedR)
            travelR = (-wheelColR.transform.InverseTransformPoint(hit.point).y - wheelColR.radius) / wheelColR.suspensionDistance;

        // With travelL 0.2, travelR 0.8 and antiRoll 5000, the force is -3000, so the compressed
        // left side is pushed up by 3000 and the right side down by 3000.
        float antiRollForce = (travelL - travelR) * antiRoll;

        if (groundedL)
        {
            rigidbody.AddForceAtPosition(wheelColL.transform.up * -antiRollForce,

                       wheelColL.transform.position);

            // The red ray is drawn for one unit straight up in world space, in the editor only,
            // and has no physical effect.
            Ray TunnelRay = new Ray();

            TunnelRay.origin = wheelColL.transform.position;
            Vector3 newPos = new Vector3(wheelColL.transform.position.x, wheelColL.transform.position.y + 1, wheelColL.transform.position.z);
            TunnelRay.direction = newPos - wheelColL.transform.position;

            Debug.DrawRay(TunnelRay.origin,TunnelRay.direction, Color.red);
        }
        

        if (groundedR)
        {
            rigidbody.AddForceAtPosition(wheelColR.transform.up * antiRollForce,

                    wheelColR.transform.position);

            Ray TunnelRay = new Ray();

            TunnelRay.origin = wheelColR.transform.position;
            Vector3 newPos = new Vector3(wheelColR.transform.position.x, wheelColR.transform.position.y + 1, wheelColR.transform.position.z);
            TunnelRay.direction = newPos - wheelColR.transform.position;

            Debug.DrawRay(TunnelRay.origin, TunnelRay.direction, Color.red);
        }
    }
}
