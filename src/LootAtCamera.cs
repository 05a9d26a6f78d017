/*
 * Each physics step, aims this object at the current car's position shifted by +2 on world z.
 */
using UnityEngine;

public class LootAtCamera : MonoBehaviour {
	public Transform target;
	// Use this for initialization
	void Start () {
		target = CurrentPlay.currentCarTransform;
	}
	
	void FixedUpdate () {
		target = CurrentPlay.currentCarTransform;
		Vector3 temp = new Vector3 (target.position.x, target.position.y, target.position.z+2);
		transform.LookAt (temp);
	}
}
