/*
 * On trigger entry, credits value and spawns coinSound.
 */
using UnityEngine;

public class CoinControl : MonoBehaviour {
	//To be attached to all Coins
	public int value;
	public GameObject coinSound;

	public void OnTriggerEnter(Collider col){
		CurrentPlay.AddCoins (value);
		Instantiate (coinSound, transform.position, Quaternion.identity);

		// Sent while still active, so the group's count includes this coin.
		gameObject.transform.parent.SendMessage ("CoinDeleted");
		gameObject.SetActive (false); 
	}
}
