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
		// Keeps only the heading, so the car stands upright facing the way it points.
		Quaternion newRotate = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);
		transform.rotation = newRotate;
		helpCanvas.SetActive (false);
	}

}
