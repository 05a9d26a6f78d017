using UnityEngine;

public class DebugGui : MonoBehaviour {
	
	public WheelCollider wheelCol;		//To Debug the Wheel Properties

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int wheelRPM = (int)wheelCol.rpm;	//To get the Wheels RPM
		// guiText is the legacy GUIText component that must be on this object.
		guiText.text = "Wheel RPM: "+wheelRPM.ToString()+" Grounded: "+wheelCol.isGrounded.ToString();		//Display the RPM and Grounded on ScreenW
	}
}
