using UnityEngine;

public class DriftConeTrigger : MonoBehaviour {
	//To be attached to the Drift Cone of the online match
	public Transform[] conePoints;		//the points the cone moves between, at least two
	public GameObject multiplayerEngine;	//the GameObject with the match's GoogleRealTime

	int lastPos;

	public void OnTriggerEnter(Collider col){	//the player's own car hit the cone: score and move the cone to another point
		if (col.gameObject.GetComponentInParent<NewCarEngine> () == null)	//a peer's car: its own device scores it
			return;
		int nextPos;
		// lastPos starts at 0, so the first move never picks point 0.
		do {
			nextPos = Random.Range (0, conePoints.Length);
		} while (nextPos == lastPos);
		multiplayerEngine.GetComponent<GoogleRealTime> ().Scored (nextPos);	//tells the peers where the cone goes
		ChangePosition (nextPos);
	}

	public void ChangePosition(int newPos){	//also called when a peer scored and moved the cone
		// Recording a peer's move too keeps the next draw from choosing the cone's current point.
		lastPos = newPos;
		transform.position = conePoints [newPos].position;
	}
}
