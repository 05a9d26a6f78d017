/*
 * Holds static input state set by UI button callbacks: steering is -1, 0 or 1, go is 1, 0 or -1,
 * plus a handbrake flag. The car script reads these every frame.
 */
using UnityEngine;

public class GlobalInput : MonoBehaviour {
	
	static public float go;
	static public float steering;
	static public bool handBrake;
	static public bool inverseInput;


	public void touchInputRight(){
		steering = 1;
	}
	public void touchInputLeft(){
		steering = -1;
	}
	public void touchInputNoRotation(){
		steering = 0;
	}
	public void touchInputGo(){
		go = 1;
	}
	public void noTouch(){
		go = 0;
	}
	public void touchInputStop(){
		go = -1;
	}
	public void touchInputHandBrake(){
		handBrake = true;
	}
	public void touchInputNoHandBrake(){
		handBrake = false;
	}
}
