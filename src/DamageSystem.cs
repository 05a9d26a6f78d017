/*
 * Tracks car health from the saved per-car value, losing one point per hard car-collider hit at
 * most every three seconds, updating the health bar and ending the game once health drops below
 * zero.
 */
using UnityEngine;

public class DamageSystem : MonoBehaviour {

	private int health;
	public GameObject healthBar;
	private float coolDownTimer;
	public GameObject crashSound;

	// Use this for initialization
	void Start () {
		health = GameSave.healths [CurrentPlay.selectedCar];
		healthBar.SendMessage ("UpdatePoints", health);
		coolDownTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		coolDownTimer += Time.deltaTime;
	}

	void OnCollisionEnter(Collision col){

		foreach (ContactPoint contact in col.contacts) {
			if (contact.thisCollider.name == "CarCollider"){
				if (col.impactForceSum.magnitude > 10f)
				{
					if (coolDownTimer > 3f){
						health--;
						
						coolDownTimer = 0;
						Instantiate(crashSound);
					}
					if(!CurrentPlay.gameOver){
						healthBar.SendMessage ("UpdatePoints", health);
					}
					
					// Starting at 2, the third counted hit gives -1 and calls GameOver(2).
					if (health < 0) {

						CurrentPlay.GameOver(2);
					}
					break;
				}
				
			}
		}
	}

}
