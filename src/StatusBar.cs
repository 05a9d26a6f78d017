using UnityEngine;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour {
	//To be attached to each bar with a Slider: the car's attributes in the CarSelectionScene and the health bar
	public float healthValue;	//the last value sent to this bar, read by the HealthIconAnimation

	public void UpdatePoints(float points){	//Sent with SendMessage to show a new value
		healthValue = points;
		GetComponent<Slider> ().value = points;	//show it on the Slider of this bar
	}
}
