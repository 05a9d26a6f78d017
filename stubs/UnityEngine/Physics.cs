// Stand-in for the Unity engine (not the engine): its physics types. No physics is simulated: the
// host sets speeds, wheel states and slips and sends the collision and trigger messages; forces
// applied to a Rigidbody add up where a caller can read them.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 centerOfMass;
		// The host's side: the sum of the forces applied, and of their torques about the body's position.
		public Vector3 force, torque;

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			this.force += force;
			torque += Vector3.Cross(position - transform.position, force);
		}
	}

	public class Collider : Component
	{
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float rpm;
		public bool isGrounded;
		public float motorTorque, brakeTorque;
		public float radius = 0.5f, suspensionDistance = 0.3f;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		// The host's side: where the wheel touches the ground, and how it slips.
		public WheelHit groundHit;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = groundHit;
			return isGrounded;
		}
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
		public Vector3 point;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
	}
}
