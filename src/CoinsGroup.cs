using UnityEngine;
using System.Collections;

public class CoinsGroup : MonoBehaviour {
	//To be attached to all the CoinGroups
	public bool allDeleted;			//to check if all coins are deleted
	public GameObject[] coins;		//to store the groups coins
	public int activeCoins;

	public void Start ()
	{
		allDeleted = false;
		int i = 0;
		coins = new GameObject[transform.childCount];
		
		foreach (Transform child in transform) {	//store all the coins in the array at start
			coins[i++] = child.gameObject;
		}
	}
	
	/// <summary>
	/// Runs while the collected coin is still active, so a count of 1 means that coin was the last
	/// one left.
	/// </summary>
	public void CoinDeleted(){
		activeCoins = 0;
		allDeleted = true;		//first assume all are deleted
		foreach (GameObject c in coins) {	//check if any coins are active set allSeleted to false else calculate activeCoins
			if(c.activeSelf == true)		//ha ha ha i know the trick
			{allDeleted=false; activeCoins++;}

		}
		if (activeCoins == 1) {		//start the IEnumerator once all coins are deleted****** hack
			StartCoroutine("RegenerateCoins");
		}
	}
	
	/// <summary>
	/// After 10 seconds the parent builds a fresh group at this transform, then this one is
	/// removed.
	/// </summary>
	public IEnumerator RegenerateCoins(){	//Delay the regeneration of all the coins
		yield return new WaitForSeconds(10f);
		
		transform.parent.SendMessage ("RegenerateGroup", transform);	//if control reaches here send the Transform of this gameobject*********
		Destroy (this.gameObject);			//and then destroy it
	}
}
