using UnityEngine;

public class DestroyTimer : MonoBehaviour {
	//To be attached to ChildOFDamaged Car for a delayed destruction
	private float timer = 0;
	public float destroyAfter = 2f;
		
	// Update is called once per frame
	void Update () {
		
		// Uses scaled time, so the countdown stops while timeScale is 0.
		timer += Time.deltaTime;	// Count the Time

		if (timer >= destroyAfter) {	//Destroy the GameObject after timer reaches the specified value
			Destroy(gameObject);
		}
	}
}
