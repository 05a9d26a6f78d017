using UnityEngine;
using UnityEngine.UI;

public class CarGui : MonoBehaviour {

    public Text speedMeter;
    public Text gearMeter;
    int speed;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Converts m/s to km/h and truncates: 10 m/s shows 36.
        speed = (int)(rigidbody.velocity.magnitude*60*60/1000);
        speedMeter.text = speed.ToString() + "  Km/h";
        gearMeter.text = CarState.speed.ToString();
	}
}
