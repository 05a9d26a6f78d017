using UnityEngine;

public class CoinAnimation : MonoBehaviour {
	//To be attached to Coin for swinging around
	public float rotateSpeed;

	// Update is called once per frame
	void LateUpdate () {

		// rotateSpeed is degrees per second about Z; LateUpdate runs after other per-frame
		// movement.
		transform.Rotate(new Vector3(0, 0, rotateSpeed) * Time.deltaTime);
	}
}
