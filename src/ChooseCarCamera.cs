/*
 * A component whose Start and Update methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseCarCamera : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	}
}
