using UnityEngine;

public class CoinSystem : MonoBehaviour {
	//To be attached to the main gameObject handling all the coins
	public Transform[] groupPoints;	//all the groupsPoints on track you can add many more now
	public GameObject coinGroup;	//the prefab CoinGroup, to be instantiated a

	// Use this for initialization
	void Start () {
		
		foreach (Transform t in groupPoints) {	//instantiate a new group the group points

			GameObject clone = Instantiate(coinGroup, t.position, t.rotation) as GameObject;
			// Parented here so each group can reach RegenerateGroup through transform.parent.
			clone.transform.SetParent(transform);
		}
	}


	/// <summary>
	/// Sent by an emptied CoinsGroup; the new group takes its position and rotation.
	/// </summary>
	public void RegenerateGroup(Transform t){	//to regenerate a group
		GameObject clone = Instantiate(coinGroup, t.position, t.rotation) as GameObject;	//instantiate
		clone.transform.SetParent(transform);					//set it as a child
	}
}
