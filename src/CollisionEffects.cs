using UnityEngine;

public class CollisionEffects : MonoBehaviour {
	//To enable all the collision effects once collision is detected
	public GameObject spark;
	public GameObject softCrashSound;
	public GameObject hardCrashSound;

	/// <summary>
	/// Only contacts on the collider named CarCollider count. Faster than 20 plays both crash
	/// sounds; faster than 5 plays only the soft one.
	/// </summary>
	void OnCollisionEnter(Collision other){
		foreach (ContactPoint contact in other.contacts) {
			if (contact.thisCollider.name == "CarCollider"){

				if (other.relativeVelocity.magnitude > 20f){

					Instantiate (hardCrashSound, gameObject.transform.position, Quaternion.identity);
					Instantiate (softCrashSound, gameObject.transform.position, Quaternion.identity);
				}

				else if (other.relativeVelocity.magnitude > 5f){

					Instantiate (softCrashSound, gameObject.transform.position, Quaternion.identity);
				}
				break;	//One crash sound for the whole collision, not one for each contact

			}
		}

	}

	/// <summary>
	/// Spawns a spark for every matching contact on every physics step while touching faster than
	/// 5.
	/// </summary>
	void OnCollisionStay(Collision other){
		foreach (ContactPoint contact in other.contacts) {
			if (contact.thisCollider.name == "CarCollider"){
				if (other.relativeVelocity.magnitude > 5f){
					Instantiate (spark, contact.point,Quaternion.identity);
				}
			
			}
		}

	}
}
