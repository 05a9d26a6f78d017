using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Scores drifts from the sideways slip of the single wheel colRR.
/// </summary>
public class DriftScoreSystem : MonoBehaviour {

	public WheelCollider colRR;	//Real world sideways slip Detected !!!
	public float friction;		//the sideways slip magnitude for help
	public Text scoreText;
	private WheelHit hit;		//Calculate the Sideways Sleeb for this wheel collider
	public int score;			//To keep track of the Score
	public bool driftStarted;	// To start calculating the score
	public GameObject driftSound;
	public GameObject endDriftSound;
	//To be attached to Each Wheel Collider Containing Script
	// Use this for initialization
	void Start () {
		// Read in Start, after CurrentPlay.Awake has filled x_scoreText when both are in the
		// loaded scene.
		scoreText = CurrentPlay.x_scoreText;
	}

	void FixedUpdate(){
		colRR.GetGroundHit(out hit);
		if (colRR.isGrounded) {
			friction = Mathf.Abs (hit.sidewaysSlip);	//currently only the slip from one wheel
		}else{
			friction = 0;
		}

		// Slip above 12 starts or resumes a drift; dropping back to 12 or below ends it.
		if (friction > 12f) {	//If the slip is greater than a magnitude of 12 start showing the score
			if (driftStarted == false) {
				driftStarted = true;
				StopCoroutine ("EndCurrentDrift");	//A drift within two seconds of the last goes on from its score
				StopCoroutine ("CalculateDrift");	//and is counted by one routine only
				StartCoroutine ("CalculateDrift", friction);
			}//Send the current Detected Friction To the IEnumerator

		} else if (driftStarted == true) {
			driftStarted = false;	//reallow the system to calculate the score again
			StartCoroutine("EndCurrentDrift");//And Call the Showing Next Drift function
		}
//.From it this way it avoids Consistant Series of Drifts For Example: the FIRST CALL WILL REALLOW THE SCORE CALCULATION AT 12.5F
//IF THE CAR SLIDES USING THE FRONT WHEELS AT AFTER THAT DRIFT SCORE CALCULATION IS STARTED AT SAY -25 SLIP FROM THE REAR WHEELS
//THE SAME drift will move on to show the same sidewaysslip .. little HACK for little developer :P
//
	}

	/// <summary>
	/// Adds 10 every t/100 seconds, where t is the slip when the drift started, fixed for the whole
	/// drift. For example, slip 20 scores every 0.2 s.
	/// </summary>
	IEnumerator CalculateDrift(float t){

		while (driftStarted) {
			score +=10;							//Update the Score at specic Interval
			scoreText.text = "Drift\n+"+score;	//Display the Score
			Instantiate(driftSound, transform.position, Quaternion.identity);
			yield return new WaitForSeconds (t/100);	//Better RealTime docs of unity are still unclear in my knoledge
		}
	}

	/// <summary>
	/// Two seconds after slip drops, the score is handed to CurrentPlay.Drift and cleared, unless a
	/// new drift has stopped this first.
	/// </summary>
	IEnumerator EndCurrentDrift(){

		yield return new WaitForSeconds(2);		//To Give enough for the Player to see the current drift

		Instantiate(endDriftSound, transform.position, Quaternion.identity);
		CurrentPlay.Drift (score);				//After that the store the current score in OtherScript and also increment the Coins
		score = 0;								//and then reallow the score recalculation
		scoreText.text = string.Empty;			//Display empty string to remove the score display
	}

}
