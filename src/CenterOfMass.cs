/*
 * Exposes a debugCOM Transform to the inspector; Start and Update are empty.
 */
using UnityEngine;

public class CenterOfMass : MonoBehaviour {
	
	public Transform debugCOM;
	
	void Start () {
	}
	
	void Update () {
		
	}
}
