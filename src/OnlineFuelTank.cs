/*
 * Refills the car that enters the trigger and reports a new random spawn point, which always
 * differs from the last one, to GoogleRealTime. It then moves there, and ChangePosition applies a
 * spot chosen remotely.
 */
using UnityEngine;

public class OnlineFuelTank : MonoBehaviour {


	public Transform[] gasPoints;
	
	int lastPos;
	int nextPos;

	public GameObject multiplayerEngine;
	public int id;

	public void OnTriggerEnter(Collider col) 
	{
		col.gameObject.GetComponentInParent<NewCarEngine>().FullTank ();

		while(true)
		{
			nextPos = Random.Range(0,gasPoints.Length);

			if(nextPos != lastPos)
			{
				lastPos = nextPos;
				multiplayerEngine.GetComponent<GoogleRealTime>().FuelTankUsed(id, nextPos);
				break;
			}
		}
		CurrentPlay.gasTanks ++;
		this.transform.position = gasPoints[nextPos].position;
	}

	public void ChangePosition(int newPos)
	{
		lastPos = newPos;
		this.transform.position = gasPoints[newPos].position;
	}
}
