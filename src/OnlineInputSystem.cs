/*
 * Holds the latest state received for one remote player: controls, position, Euler-angle rotation
 * in degrees, and score. GetPosition and GetRotation rebuild Unity types from the separate floats,
 * so each call reflects whatever was last written.
 */
using UnityEngine;

public class OnlineInputSystem
{
	public string id = string.Empty;
	public int carIndex;
	public float go;
	public float steering;
	public bool  handbrake;
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	
	public float lastUpdateTime;

	public int score;
	
	// Use this for initialization
	void Start ()
	{		
		lastUpdateTime = 0;
		carIndex = 0;
		go = 0;
		steering = 0;
		handbrake = false;
		score = 0;
	}

	public Vector3 GetPosition()
	{
		Vector3 pos = new Vector3(posX, posY, posZ);
		return pos;
	}

	public Quaternion GetRotation()
	{
		Quaternion rot = Quaternion.Euler(new Vector3(rotX, rotY, rotZ));

		return rot;
	}

	public float GetLastUpdateTime()
	{
		return lastUpdateTime; 
	}

	public void Scored()
	{
	}

	public int GetScore()
	{
		return score;
	}
}
