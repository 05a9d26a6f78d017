using UnityEngine;

public class HealthIconAnimation : MonoBehaviour {
	public Animator healthIconAnimator;
	public GameObject healthBar;

	
	// Update is called once per frame
	void Update () {
		// Looks up StatusBar on every frame. The health bar must have that component.
		healthIconAnimator.SetFloat("HealthValue", healthBar.GetComponent<StatusBar> ().healthValue);
	}
}
