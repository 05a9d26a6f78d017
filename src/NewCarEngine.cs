/*
 * Drives the player's car each frame. It burns fuel and derives motor rpm and drive torque from
 * the rear-right wheel and the current gear's curve. It then picks a gear and steering limit from
 * speed thresholds, sets engine pitch, applies motor, brake and handbrake torque to the
 * WheelColliders, and turns the front wheels. Input comes from the static GlobalInput, and upgrade
 * stats come from GameSave for the car chosen in CurrentPlay. An empty tank calls
 * CurrentPlay.GameOver(1).
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCarEngine : MonoBehaviour {
    /// <summary>
    /// Holds one torque curve per gear, evaluated at motor rpm. This array and gearRatios must
    /// cover indices 0 to 4, the values currentGear can take.
    /// </summary>
    public AnimationCurve[] gears = new AnimationCurve[5];
    public float topSpeed;
    public int speed;
    public float turbo = 1;
    public float fuel;
    public float fuelCapacity;
    public float fuelMin;
    public Slider fuelBar;
    public float handBrakesPower = 1;
    public float turnAngle;
    public float AbsBrakePower;
    /// <summary>
    /// Added to every turn-angle limit. Start sets it to 1.
    /// </summary>
    float upgradeTurnAngle;//upgrade degre


    public WheelScript wheelRR;
    public WheelScript wheelRL;
    public WheelScript wheelFR;
    public WheelScript wheelFL;


    public WheelCollider wheelColRR;
    public WheelCollider wheelColRL;
    public WheelCollider wheelColFR;
    public WheelCollider wheelColFL;

    public Transform com;
    public bool allWheelDrive;
    public bool rearWheelDrive;

    public float driveGear = 0;
    public float drivenGear;
    public int currentGear;

    public float maxSpeed;
    public float currentSpeed;
   private bool brakesOn;


    /// <summary>
    /// Speed thresholds in km/h for choosing the gear. Entries 0 to 4 are read.
    /// </summary>
    public int[] shiftSpeeds; 
    public float speedDirection;

    /// <summary>
    /// Upper speed bounds for the sound bands that set engine pitch, kept separate from the physics
    /// gear.
    /// </summary>
    public int[] gearRation;
    public int gear;


    float gearMinValue;
    float gearMaxValue;
    public AudioSource engineGo;
    public int carStateSpeed;
    public float[] gearRatios;

    public float go;
    public float steering;
    public bool handBrake;
    public bool inverseInput;

    public AnimationCurve gearCurve1;
    public AnimationCurve gearCurve2;
    public AnimationCurve gearCurve3;
    public AnimationCurve gearCurve4;
    public AnimationCurve gearCurve5;

    float wheelRpmInput = 0;

    public float motorRpm;
    public float motorTorqe;
    public float currentGearRatio;

    // Use this for initialization

    public void Start()
    {
        GetComponent<Rigidbody>().centerOfMass = com.localPosition;
        currentGearRatio = 4.2f;
        currentGear = 0;
        CarState.speed = 1;

        speed = GameSave.speeds[CurrentPlay.selectedCar];
        // The stored fuel upgrade is divided by 14. For example, a stored 14 gives a full value of
        // 1, and the floor of 4 from GameSave gives about 0.29.
        fuelCapacity = GameSave.fuelCapacities[CurrentPlay.selectedCar]/14f;
        fuel = fuelCapacity;
        // Multiplies the drive torque. For example, topSpeed 10 and a stored speed of 14 give 10 +
        // 2 = 12.
        turbo = topSpeed + 2*((float)GameSave.speeds[CurrentPlay.selectedCar] / 14);
        fuelBar.value = fuelCapacity;
        upgradeTurnAngle = 1;

    }

    // Update is called once per frame
    void Update()
    {
        carStateSpeed = CarState.speed;
        float newGo = GlobalInput.go;
        if (inverseInput)
            newGo = newGo * -1;

        // Fuel burns 0.005 per second while idle and 0.01 while forward or reverse input is held.
        // A full value of 1 therefore lasts 100 to 200 seconds.
        if (fuel > 0)
        {
            driveGear = newGo;
            fuel -= Time.deltaTime * 0.005f;
            if (GlobalInput.go != 0)
                fuel -= Time.deltaTime * 0.005f;
            fuelBar.value = fuel;
            if (fuelBar.value < 0.1f)
            {
                fuelBar.fillRect.GetComponent<Image>().color = Color.red;
            }
            else
            {
                fuelBar.fillRect.GetComponent<Image>().color = Color.green;
            }
        }
        else
        {
            // While fuel stays at 0, no drive is applied and GameOver(1) is called every frame.
            driveGear = 0;
            fuel = 0;
            fuelBar.value = fuel;
            CurrentPlay.GameOver(1);
        }

        // Motor rpm follows the rear-right wheel only while it is grounded. In the air, the last
        // grounded reading is kept.
        if (wheelColRR.isGrounded)
        {
            wheelRpmInput = Mathf.Abs(wheelColRR.rpm);
        }

        // Uses the fixed 3.42 multiplier together with the gear ratio. For example, wheel rpm 100
        // with ratio 2 gives 10 + 100 × 3.42 × 2 = 694 motor rpm.
        float nextMotorRpm = 10 + (wheelRpmInput * 3.42f * gearRatios[currentGear]);
        //calculate driven gear
        if (driveGear > 0)
        {
            // Torque is the gear curve at that rpm times the ratio, 3.42 and the throttle, then
            // scaled by turbo.
            float gearOutPut = gears[currentGear].Evaluate(nextMotorRpm) * gearRatios[currentGear] * 3.42f * driveGear;

            drivenGear = gearOutPut * turbo; ;
            motorRpm = nextMotorRpm;
            motorTorqe = gearOutPut;
        }
        else
        {
            // With zero or reverse input the same torque is cut to 15%, and it is negative for
            // reverse. For example, curve 100, ratio 2, input -1 and turbo 12 give -684 × 12 ×
            // 0.15 = -1231.2.
            float gearOutPut = gears[currentGear].Evaluate(nextMotorRpm) * gearRatios[currentGear] * 3.42f * driveGear;

            drivenGear = gearOutPut * turbo * 0.15f;
            motorRpm = nextMotorRpm;
            motorTorqe = gearOutPut;
        }



        //figure out speed in kph
        currentSpeed = (GetComponent<Rigidbody>().velocity.magnitude / 1000f) * 60f * 60f;
        //checks if you have braked, and applies brakestorque to the wheels accordingly
        if (driveGear < 0)
        {
            brakesOn = true;
            // Reverse input above 20 km/h brakes all four wheels with AbsBrakePower. At 20 or less
            // the brakes release, so the negative motor torque drives the car backwards.
            if (currentSpeed > 20)
            {
                wheelColRL.brakeTorque = AbsBrakePower;
                wheelColRR.brakeTorque = AbsBrakePower;
                wheelColFR.brakeTorque = AbsBrakePower;
                wheelColFL.brakeTorque = AbsBrakePower;
            }
            else
            {
                wheelColRL.brakeTorque = 0;
                wheelColRR.brakeTorque = 0;
                wheelColFL.brakeTorque = 0;
                wheelColFR.brakeTorque = 0;
                // In this branch each gear step also fixes currentGearRatio and sets turbo to 2, 5
                // or 10 in gears 1 to 3. Those turbo values stay after braking ends, because the
                // throttle branch never sets turbo.
                if (currentSpeed < shiftSpeeds[0])
                {
                    currentGear = 0;
                    currentGearRatio = 4.2f;
                    CarState.speed = 1;
                    turnAngle = 40 + upgradeTurnAngle;
                }
                else if (currentSpeed < shiftSpeeds[1])
                {
                    currentGear = 1;
                    currentGearRatio = 3.4f;
                    CarState.speed = 2;
                    turnAngle = 30;
                    turnAngle = 35 + upgradeTurnAngle;
                    turbo = 2;
                }
                else if (currentSpeed < shiftSpeeds[2])
                {
                    currentGear = 2;
                    currentGearRatio = 2f;
                    CarState.speed = 3;
                    turnAngle = 25;
                    turnAngle = 25 + upgradeTurnAngle;
                    turbo = 5;
                }
                else if (currentSpeed < shiftSpeeds[3])
                {
                    currentGear = 3;
                    currentGearRatio = 1.0f;
                    CarState.speed = 4;
                    turnAngle = 10;
                    turnAngle = 20 + upgradeTurnAngle;
                    turbo = 10;
                }
                else if (currentSpeed < shiftSpeeds[4])
                {
                    currentGear = 4;
                    CarState.speed = 5;
                    turnAngle = 15 + upgradeTurnAngle;
                }
                else
                {
                    currentGear = 4;
                    CarState.speed = 5;
                    turnAngle = 15 + upgradeTurnAngle;
                }
            }
        }
        else
        {
            brakesOn = false;
            wheelColRL.brakeTorque = 0;
            wheelColRR.brakeTorque = 0;
            wheelColFL.brakeTorque = 0;
            wheelColFR.brakeTorque = 0;
            // The gear comes from speed each frame, not from rpm. For example, with shiftSpeeds
            // starting {20, 40}, 30 km/h gives gear 1 and a turn limit of 35 + 1 = 36.
            if (currentSpeed < shiftSpeeds[0])
            {
                currentGear = 0;
                CarState.speed = 1;
                turnAngle = 40 + upgradeTurnAngle;
            }
            else if (currentSpeed < shiftSpeeds[1])
            {
                currentGear = 1;
                CarState.speed = 2;
                turnAngle = 35 + upgradeTurnAngle;
            }
            else if (currentSpeed < shiftSpeeds[2])
            {
                currentGear = 2;
                CarState.speed = 3;
                turnAngle = 25 + upgradeTurnAngle;
            }
            else if (currentSpeed < shiftSpeeds[3])
            {
                currentGear = 3;
                CarState.speed = 4;
                turnAngle = 20 + upgradeTurnAngle;
            }
            else if (currentSpeed < shiftSpeeds[4])
            {
                currentGear = 4;
                
                CarState.speed = 5;
                turnAngle = 15 + upgradeTurnAngle;
            }
            else
            {
                currentGear = 4;
                CarState.speed = 5;
                turnAngle = 15 + upgradeTurnAngle;
            }
        }

        // Picks the first sound band whose bound is above the speed. If none is, gear keeps its
        // previous value.
        for (int i = 0; i < gearRation.Length; i++)
        {
            if (gearRation[i] > currentSpeed)
            {
                gear = i;
                break;
            }
        }
        gearMinValue = 0;
        gearMaxValue = 0;
        if (gear == 0)
        {
            gearMinValue = 0;
        }
        else
        {
            gearMinValue = gearRation[gear - 1];
        }

        gearMaxValue = gearRation[gear];

        // Pitch is the fraction through the band, plus 0.2, plus the band bound / 400, plus
        // throttle / 10. For example, bounds 40 and 80 at 60 km/h with full throttle give 0.5 +
        // 0.2 + 0.2 + 0.1 = 1.0.
        float enginePich = ((currentSpeed - gearMinValue) /
            (gearMaxValue - gearMinValue)) + .2f
             + ((gearMaxValue) / 400 ) + ((GlobalInput.go / 10))
        ;
        engineGo.pitch = enginePich;
        //if you have throttle applied, the drivengear force gets sent to the wheels
        if (Mathf.Abs(GlobalInput.go) > 0)
        {
            // All-wheel drive splits drivenGear over four wheels. Otherwise it is split over two:
            // rear when rearWheelDrive is set, front when it is not.
            if (allWheelDrive)
            {
                wheelColFL.motorTorque = drivenGear / 4;
                wheelColFR.motorTorque = drivenGear / 4;
                wheelColRL.motorTorque = drivenGear / 4;
                wheelColRR.motorTorque = drivenGear / 4;
            }
            else if (rearWheelDrive)
            {
                wheelColRL.motorTorque = drivenGear / 2;
                wheelColRR.motorTorque = drivenGear / 2;
            }
            else
            {
                wheelColFL.motorTorque = drivenGear / 2;
                wheelColFR.motorTorque = drivenGear / 2;
            }
        }
        else
        {
            // With no throttle or reverse input, motor torque is cleared on every wheel so the car
            // coasts.
            wheelColFL.motorTorque = 0;
            wheelColFR.motorTorque = 0;
            wheelColRL.motorTorque = 0;
            wheelColRR.motorTorque = 0;
        }

        //if the handbrake is on, it is applied to the rear wheels
        if (GlobalInput.handBrake)
        {
            // The handbrake sets only the rear wheels, to 30000 × handBrakesPower, overriding
            // earlier braking there. The front wheels keep the values set above.
            wheelColRL.brakeTorque = 30000 * handBrakesPower;
            wheelColRR.brakeTorque = 30000 * handBrakesPower;
        }
        else if (Input.GetKey(KeyCode.LeftControl))
        {
            // The LeftControl key applies a fixed 1500 to all four wheels.
            wheelColRL.brakeTorque = 1500;
            wheelColRR.brakeTorque = 1500;
            wheelColFL.brakeTorque = 1500;
            wheelColFR.brakeTorque = 1500;
        }
        else
        {
            // While reverse braking is active, the torque set earlier is left in place.
            if (!brakesOn)
            {
                wheelColRL.brakeTorque = 0;
                wheelColRR.brakeTorque = 0;
                wheelColFL.brakeTorque = 0;
                wheelColFR.brakeTorque = 0;
            }
        }
        // Passes each collider's rpm to its WheelScript.
        wheelFL.rpm = wheelColFL.rpm;
        wheelFR.rpm = wheelColFR.rpm;
        wheelRL.rpm = wheelColRL.rpm;
        wheelRR.rpm = wheelColRR.rpm;

        //turning

        if (GlobalInput.steering != 0)
        {
            // The angle is the current turn limit times the input direction, with a 5 degree roll.
            // For example, input -1 in gear 0 gives -41 degrees.
            float angle = GlobalInput.steering * turnAngle;
            float roll = GlobalInput.steering * 5;

            Quaternion rotation = Quaternion.Euler(0, angle, roll);
            // Slerp at 12 × deltaTime eases toward the target each frame, while re-centring below
            // uses a rate of 10.
            wheelColFL.transform.localRotation = Quaternion.Slerp(wheelColFL.transform.localRotation, rotation, 12 * Time.deltaTime);
            // Each front wheel is interpolated from its own rotation, so both keep the same angle.
            wheelColFR.transform.localRotation = Quaternion.Slerp(wheelColFR.transform.localRotation, rotation, 12 * Time.deltaTime);
        }
        else
        {
            Quaternion rotation = Quaternion.Euler(0, 0, 0);
            wheelColFL.transform.localRotation = Quaternion.Slerp(wheelColFL.transform.localRotation, rotation, 10 * Time.deltaTime);
            wheelColFR.transform.localRotation = Quaternion.Slerp(wheelColFR.transform.localRotation, rotation, 10 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Restores the capacity computed in Start and updates the slider to match.
    /// </summary>
    public void FullTank()
    {
        fuel = fuelCapacity;
        fuelBar.value = fuelCapacity;
    }
}
