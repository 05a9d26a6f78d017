/*
 * Moves the object down until its local y falls below buttom, then up until it passes top, at
 * speed units per second.
 */
using UnityEngine;

public class MoveUpDown : MonoBehaviour {
	
	public float speed;
	public float top;
	public float buttom;

	bool reverse;




	void Update () {
		if (reverse) {
			transform.Translate (Vector3.up * Time.deltaTime * speed);

			if(transform.localPosition.y > top){
				reverse = !reverse;
			}
		} else {
			transform.Translate (Vector3.down * Time.deltaTime * speed);

			if(transform.localPosition.y < buttom){
				reverse = !reverse;
			}
		}
	
	}
}
