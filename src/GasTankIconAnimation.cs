using UnityEngine;
using UnityEngine.UI;

public class GasTankIconAnimation : MonoBehaviour {
	public Animator gasTankAnimator;
	public Slider fuelBar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Drives the gas tank animation from the slider's current value.
		gasTankAnimator.SetFloat("FuelValue",fuelBar.value);
	}
}
