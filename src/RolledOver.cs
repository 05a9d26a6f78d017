using UnityEngine;

public class RolledOver : MonoBehaviour {
	public GameObject helpCanvas;
	public bool rolledOver;
	public float timer;
	public WheelCollider[] wheels;
	// Use this for initialization
	void Start () {
		helpCanvas = CurrentPlay.x_helpCanvas;
	}
	
	/// <summary>
	/// When no wheel has touched the ground for 5 seconds in a row, the help prompt is shown. The
	/// check is skipped while the prompt is open.
	/// </summary>
	void FixedUpdate(){
		if(!helpCanvas.activeSelf){
			// A single grounded wheel resets the timer and ends the loop.
			foreach (WheelCollider wheel in wheels) {
							if (wheel.isGrounded) {
									rolledOver = false;
									timer = 0;
									break;
							} else {
									rolledOver = true;
							} 
			}
			

			if (rolledOver) {
					timer += Time.deltaTime;
			}

			if(timer>=5){
				helpCanvas.SetActive(true);
				timer=0;
			}
		}
	
	}

	public void HelpRolledOver(){
		// Clears Z and forces W to 1 without normalizing, so the result is only roughly upright.
		Quaternion newRotate = new Quaternion (transform.rotation.x, transform.rotation.y, 0, 1);
		transform.rotation = newRotate;
		helpCanvas.SetActive (false);
	}

}
