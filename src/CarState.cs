using UnityEngine;

//To enable and Disable specific scripts during game state
public class CarState : MonoBehaviour {
	/// <summary>
	/// Static, so one value is shared by every car and kept across scenes.
	/// </summary>
	public static int speed = 1;	//To be enabled if the Car is moving
}
