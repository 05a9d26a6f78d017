/*
 * Drives a remote player's car from its OnlineInputSystem. Each frame it pulls the car toward the
 * reported pose, then turns the remote throttle, handbrake and steering into wheel torque, brakes
 * and front-wheel angles. The gear follows the speed in km/h and selects the torque curve on the
 * next frame, and a separate gearRation table sets the engine pitch. Update does nothing until an
 * input system is assigned.
 */
using UnityEngine;

public class OnlineCarEngine : MonoBehaviour {
	public float topSpeed;

	public int speed;
	public float fuel;
	public float fuelCapacity;
	public float fuelMin;
	
	public float turnAngle;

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

	public float driveGear;
	public float drivenGear;
	public int currentGear;
	public float maxSpeed;
	public float currentSpeed;
	public float speedDirection;

	public int[] gearRation;
	public int gear;
	private float gearMinValue = 0;
	private float gearMaxValue = 0;

	public AudioSource engineGo;
	public int carStateSpeed;

	public OnlineInputSystem onlineInputSystem;

	public float go;
	public float steering;
	public bool handBrake;
	public bool inverseInput;
	public float turbo = 1.0f;
	public float handBrakesPower = 1.0f;

	public AnimationCurve gearCurve1; 
	public AnimationCurve gearCurve2; 
	public AnimationCurve gearCurve3; 
	public AnimationCurve gearCurve4; 
	public AnimationCurve gearCurve5;

	/// <summary>
	/// Indexed by currentGear, which runs from 0 to 4, so this array and gearRatios each need at
	/// least five entries.
	/// </summary>
	public AnimationCurve[] gears = new AnimationCurve[5];

	public float[] gearRatios;

	private float wheelRpmInput;


	public float motorRpm;
	public float motorTorqe;

	public float currentGearRatio;


	void Start () {

		//  Changes the supposed center of mass, managing distribution of forces.
		rigidbody.centerOfMass = com.localPosition;
		currentGearRatio=4.2f;
		currentGear = 0;

		CarState.speed = 1;
		
		speed = GameSave.speeds[CurrentPlay.selectedCar];
		
		fuelCapacity = (float)GameSave.fuelCapacities[CurrentPlay.selectedCar]/14;
		fuel = fuelCapacity;

		// Saved values are divided by 14 before use; for example, topSpeed 100 with a saved speed
		// of 7 gives a turbo of 100 + 2 * 0.5 = 101.
		turbo = topSpeed + (2*(GameSave.speeds[CurrentPlay.selectedCar]/14f));
	}

	private float timePerUpdate = 0.01f;
	private float lastUpdateTime;

	public void GetOnlineInputs()
	{
		if(onlineInputSystem != null)
		{
			go        = onlineInputSystem.go;
			steering  = onlineInputSystem.steering;
			handBrake = onlineInputSystem.handbrake;
		}
	}

	void Update () {
		if(onlineInputSystem == null)
			return;

		float distance = Vector3.Distance(transform.position, onlineInputSystem.GetPosition());

		// The further the car is from the reported pose, the harder the correction. Past 10 units
		// it jumps straight there (t = 1), past 5 it moves halfway, past 1 a tenth, and otherwise
		// a hundredth per frame.
		if(distance  > 10)	{
			transform.position = Vector3.Lerp(transform.position, onlineInputSystem.GetPosition(), 1.0f); // 1.0
			transform.rotation = Quaternion.Slerp (transform.rotation, onlineInputSystem.GetRotation(), 1.0f); // 1.0
		} else if (distance > 5)	{
			transform.position = Vector3.Lerp(transform.position, onlineInputSystem.GetPosition(), 0.5f);
			transform.rotation = Quaternion.Slerp (transform.rotation, onlineInputSystem.GetRotation(), 0.5f);
		} else if (distance  > 1)	{
			transform.position = Vector3.Lerp(transform.position, onlineInputSystem.GetPosition(), 0.1f);
			transform.rotation = Quaternion.Slerp (transform.rotation, onlineInputSystem.GetRotation(), 0.1f);
		} else	{
			transform.position = Vector3.Lerp(transform.position, onlineInputSystem.GetPosition(), .01f);
			transform.rotation = Quaternion.Slerp (transform.rotation, onlineInputSystem.GetRotation(), .01f);
		}

		carStateSpeed = CarState.speed;

		float localGo;
		
		// The throttle sign is flipped unless inverseInput is set, and that sign carries through
		// driveGear into the wheel torque.
		if(!inverseInput){
			localGo = -onlineInputSystem.go;
		} else {
			localGo = onlineInputSystem.go;
		}
		

		if (fuel > 0.0f) {
			driveGear = localGo;
			if(onlineInputSystem.go != 0){
			}
		} else {
			driveGear = 0.0f;
			fuel = 0.0f;
			CurrentPlay.GameOver(1);
		}

		// While the wheel is airborne, the last grounded rpm is kept.
		if (wheelColRR.isGrounded)
		{
			wheelRpmInput = Mathf.Abs(wheelColRR.rpm);
		}
		

		// For example, a wheel rpm of 100 in a gear with ratio 2 gives 10 + 100 * 3.42 * 2 = 694,
		// which is looked up on that gear's curve.
		float gearss = 10 + (wheelRpmInput * 3.42f * gearRatios[currentGear]);

		// Without positive throttle, only a quarter of the computed torque is passed on.
		if(onlineInputSystem.go > 0.0f)
		{
			float curveOutput = gears[currentGear].Evaluate(gearss);

			float torque = (curveOutput * gearRatios[currentGear] * 3.42f) * driveGear;

			drivenGear = torque * turbo;
			motorRpm = gearss;
			motorTorqe = torque;
		}
		else
		{
			float curveOutput = gears[currentGear].Evaluate(gearss);

			float torque = (curveOutput * gearRatios[currentGear] * 3.42f) * driveGear;
			drivenGear = torque*turbo * 0.25f;
			motorRpm = gearss;
			motorTorqe = torque;
		}

		// Converts m/s to km/h; for example, 10 m/s gives 36.
		currentSpeed = rigidbody.velocity.magnitude/1000*(60*60);

		

		// Reversing forces gear 0. Otherwise 36 km/h falls in the under-40 band, giving gear 1,
		// CarState.speed 2 and a 40 degree turn limit, and all speeds from 80 up share gear 4.
		if(onlineInputSystem.go < 0.0f)
		{
			currentGear = 0;
			CarState.speed = 1;
			turnAngle = 45.0f;
		}
		else if(currentSpeed<20)
		{
			currentGear = 0;
			CarState.speed = 1;
			turnAngle = 45.0f;
		}
		else if(currentSpeed<40)
		{
			currentGear = 1;
			CarState.speed = 2;
			turnAngle = 40.0f;
		}
		else if(currentSpeed<60)
		{
			currentGear = 2;
			CarState.speed = 3;
			turnAngle = 30.0f;
		}
		else if(currentSpeed<80)
		{
			currentGear = 3;
			CarState.speed = 4;
			turnAngle = 25.0f;
		}
		else if (currentSpeed<120)
		{
			currentGear = 4;
			CarState.speed = 5;
			turnAngle = 20.0f;
		}
		else 
		{
			currentGear = 4;
			CarState.speed = 5;
			turnAngle = 20.0f;
		}
		

		// Takes the first band whose bound exceeds the speed; if none does, gear keeps last
		// frame's value.
		for(int i = 0; i < gearRation.Length; i ++)
		{
			if(gearRation[i] > currentSpeed)
			{
				gear = i;
				break;
			}
		}
		
		gearMinValue = 0;
		gearMaxValue = 0;
		
		if(gear == 0)
		{
			gearMinValue = 0;
		}
		else
		{
			gearMinValue = gearRation[gear - 1];
		}
		
		
		gearMaxValue = gearRation[gear];
		
		// For example, at 50 km/h in the 40 to 80 band with go 1, the pitch is 0.25 + 0.2 + 0.2 +
		// 0.1 = 0.75.
		float engineSound = ((currentSpeed - gearMinValue)/(gearMaxValue - gearMinValue)) + 0.2f + (gearMaxValue/400) + (onlineInputSystem.go / 10);
		
		engineGo.pitch = engineSound;

		// Torque is split evenly over the driven wheels, and with no throttle every wheel gets
		// zero.
		if(Mathf.Abs(onlineInputSystem.go)>0)
		{
			if (allWheelDrive)
			{
				wheelColFL.motorTorque = drivenGear/4;
				wheelColFR.motorTorque = drivenGear/4;
				wheelColRL.motorTorque = drivenGear/4;
				wheelColRR.motorTorque = drivenGear/4;
			}
			else if (rearWheelDrive)
			{
				wheelColRL.motorTorque = drivenGear/2;
				wheelColRR.motorTorque = drivenGear/2;
			} 
			else 
			{
				wheelColFL.motorTorque = drivenGear/2;
				wheelColFR.motorTorque = drivenGear/2;
			}
		}
		else
		{


			wheelColFL.motorTorque = 0;
			wheelColFR.motorTorque = 0;
			wheelColRL.motorTorque = 0;
			wheelColRR.motorTorque = 0;

			
		}

		// The remote handbrake acts only on the rear wheels, while LeftControl reads this
		// machine's keyboard.
		if(onlineInputSystem.handbrake == true)
		{
			wheelColRL.brakeTorque = 30000*handBrakesPower;
		   	wheelColRR.brakeTorque = 30000*handBrakesPower;
		}
		else if(Input.GetKey(KeyCode.LeftControl))
		{
			wheelColRL.brakeTorque = 1500;
			wheelColRR.brakeTorque = 1500;
			wheelColFL.brakeTorque = 1500;
			wheelColFR.brakeTorque = 1500;
		}
		else
		{
			wheelColRL.brakeTorque = 0;
			wheelColRR.brakeTorque = 0;
			wheelColFL.brakeTorque = 0;
			wheelColFR.brakeTorque = 0;
		}

		wheelFL.rpm = wheelColFL.rpm;
		wheelFR.rpm = wheelColFR.rpm;
		wheelRL.rpm = wheelColRL.rpm;
		wheelRR.rpm = wheelColRR.rpm;

		// The yaw target is the input times the turn limit for the current band, plus up to 5
		// degrees of roll.
		if(onlineInputSystem.steering != 0)
		{
			float steering = onlineInputSystem.steering * turnAngle;
			float rotation = onlineInputSystem.steering * 5;
			Quaternion target = Quaternion.Euler (0, steering, rotation);
			wheelColFL.transform.localRotation = Quaternion.Slerp(wheelColFL.transform.localRotation, target, 12 * Time.deltaTime);
			// Each front wheel starts from its own rotation, so they stay matching.
			wheelColFR.transform.localRotation = Quaternion.Slerp(wheelColFR.transform.localRotation, target, 12 * Time.deltaTime);
		}
		else
		{
			Quaternion target = Quaternion.Euler (0, 0, 0);
			wheelColFL.transform.localRotation = Quaternion.Slerp(wheelColFL.transform.localRotation, target, 10 * Time.deltaTime);
			wheelColFR.transform.localRotation = Quaternion.Slerp(wheelColFR.transform.localRotation, target, 10 * Time.deltaTime);
		}	
		
	}

	public void FullTank()
	{
		fuel = fuelCapacity;
	}
}
