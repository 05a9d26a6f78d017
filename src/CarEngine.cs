/*
 * Drives the car each physics step from input. Throttle is scaled by the selected gear and capped,
 * then sent to the front wheels. Space locks and loosens the rear wheels for drifting. Steering
 * rotates the front wheel colliders, and wheel speeds are passed to the WheelScript components.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarEngine : MonoBehaviour {
    public float speed;
    public float turnSpeed;
    public WheelScript wheelRR;
    public WheelScript wheelRL;
    public WheelScript wheelFR;
    public WheelScript wheelFL;
    public Transform enginePoint;
    public WheelCollider wheelColRR;
    public WheelCollider wheelColRL;
    public WheelCollider wheelColFR;
    public WheelCollider wheelColFL;

    public Transform leftDriftForcePoint;
    public Transform rightDriftForcePoint;

    public float driveGear;
    public float drivenGear;
    

    public int currentGear;

    public float maxSpeed;
    public float currentSpeed;

    public int wheelRpm;

    WheelFrictionCurve driftCurve = new WheelFrictionCurve();

    public AudioSource engineGoSound;

    void Start()
    {
        engineGoSound.volume = 0;
    }

    void Update()
    {
        // These debug lines are visible in the editor only and do not affect physics.
        Debug.DrawLine(rigidbody.centerOfMass, Vector3.forward, Color.red);
        Debug.DrawRay(wheelColFL.transform.position, wheelColFL.transform.up, Color.blue);
        Debug.DrawRay(wheelColFR.transform.position, wheelColFR.transform.up, Color.blue);
        Debug.DrawRay(wheelColRL.transform.position, wheelColRL.transform.up, Color.blue);
        Debug.DrawRay(wheelColRR.transform.position, wheelColRR.transform.up, Color.blue);
    }

	void FixedUpdate () 
    {
        // Vertical input in -1..1 scaled by speed gives the raw torque.
        float engine = Input.GetAxis("Vertical") * speed;

        // Engine volume follows the throttle input directly.
        engineGoSound.volume = Input.GetAxis("Vertical");
        
        driveGear = engine;

        // Gears 1 to 4 multiply the torque by 3, 2, 1.5 and 1 and set caps of 20, 40, 80 and 120.
        // Any other gear keeps last step's drivenGear and maxSpeed, which are 0 before any valid
        // gear.
        if (currentGear == 1)
        {
            drivenGear = driveGear*3;
            maxSpeed = 20;
        }
        else if (currentGear == 2)
        {
            drivenGear = driveGear*2;
            maxSpeed = 40;
        }
        else if (currentGear == 3)
        {
            drivenGear = driveGear * 1.5f;
            maxSpeed = 80;
        }
        else if (currentGear == 4)
        {
            drivenGear = driveGear*1;
            maxSpeed = 120;
        }

       
        // Only the positive side is capped: gear 1 at speed 30 with full throttle gives 90, which
        // is cut to 20. Reverse torque has no cap.
        if (drivenGear > maxSpeed)
        {
            drivenGear = maxSpeed;
        }

        // Velocity in m/s × 3600 / 1000 gives km/h: 10 m/s becomes 36.
        currentSpeed = rigidbody.velocity.magnitude / 1000 * 60 * 60;

        // currentSpeed is in km/h, as in NewCarEngine. At or above the gear's cap the front wheels
        // get no torque.
        if (currentSpeed < maxSpeed)
        {
            wheelColFL.motorTorque = drivenGear;
            wheelColFR.motorTorque = drivenGear;
        }
        else
        {
            wheelColFL.motorTorque = 0;
            wheelColFR.motorTorque = 0;
        }

        // The rpm is truncated toward zero.
        wheelRpm = (int)wheelColFL.rpm;
        bool handbrake = Input.GetKey(KeyCode.Space);
        // WheelFrictionCurve is a struct, so the modified copy must be assigned back to each
        // collider every step.
        if (handbrake)
        {
            wheelColRL.brakeTorque = 5000;
            wheelColRR.brakeTorque = 5000;

            driftCurve.extremumSlip = 1.0f;
            driftCurve.extremumValue = 20000;
            driftCurve.asymptoteSlip = 2.0f;
            driftCurve.asymptoteValue = 10000;
            // A stiffness of 0.01 leaves the braked rear wheels almost no grip, so the rear
            // slides.
            driftCurve.stiffness = 0.01f;

            wheelColRL.sidewaysFriction = driftCurve;
            wheelColRL.forwardFriction = driftCurve;

            wheelColRR.sidewaysFriction = driftCurve;
            wheelColRR.forwardFriction = driftCurve;

        }
        else
        {
            wheelColRL.brakeTorque = 0f;
            wheelColRR.brakeTorque = 0f;

            driftCurve.extremumSlip = 1.0f;
            driftCurve.extremumValue = 20000;
            driftCurve.asymptoteSlip = 2.0f;
            driftCurve.asymptoteValue = 10000;
            // The curve is the same as for drifting except for a stiffness of 1, which restores
            // normal grip.
            driftCurve.stiffness = 1f;

            wheelColRL.sidewaysFriction = driftCurve;
            wheelColRL.forwardFriction = driftCurve;

            wheelColRR.sidewaysFriction = driftCurve;
            wheelColRR.forwardFriction = driftCurve;
        }
        

        // Passes each collider's rpm on to the matching WheelScript.
        wheelFL.rpm = wheelColFL.rpm;
        wheelFR.rpm = wheelColFR.rpm;

        wheelRL.rpm = wheelColRL.rpm;
        wheelRR.rpm = wheelColRR.rpm;

        // Full right input gives turnSpeed degrees of yaw plus a 5 degree roll tilt.
        float yaw = Input.GetAxis("Horizontal") * turnSpeed;
        float roll = Input.GetAxis("Horizontal") * 5;

        Quaternion steer = Quaternion.Euler(0, yaw, roll);    
        // Steering is applied by setting the front colliders' local rotation, not their
        // steerAngle.
        wheelColFL.transform.localRotation = steer;
        wheelColFR.transform.localRotation = steer;
	}
}
