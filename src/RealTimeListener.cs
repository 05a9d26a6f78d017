/*
 * Receives Google Play Games real-time multiplayer events and hands them to static GoogleRealTime
 * methods. The object survives scene loads, so it keeps listening after a successful room
 * connection loads World03 asynchronously. Peer, departure and message events are forwarded only
 * while World03 is the loaded scene, and any earlier ones are dropped.
 */
using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class RealTimeListener : MonoBehaviour, RealTimeMultiplayerListener 
{
	const int MinOppenents  = 1;
	const int MaxOppenents  = 3;
	const int GameVariant = 0;
		
	public void Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}
			
	public void OnRoomSetupProgress (float perecent)
	{
        // Any progress report sets the map index to 10, and the percentage itself is not read.
        CurrentPlay.selectedMap = 10;
	}

	public void OnRoomConnected (bool success)
	{
        if (success)
 		{
            StartCoroutine("StartLoading");
		} 
 		else 
		{
		}
	}

    IEnumerator StartLoading()
    {
        AsyncOperation async = Application.LoadLevelAsync("World03");     
       
        yield return async;
    }

	public void OnLeftRoom ()
	{
		if (Application.loadedLevelName == "World03") 
		{
			GoogleRealTime.LeftRoom ();	
		}
	}
	
	public void OnPeersConnected (string[] participantIds)
	{
		if (Application.loadedLevelName == "World03") 
		{
			GoogleRealTime.NewPlayersConnected (participantIds);
		}
	}
	
	public void OnPeersDisconnected (string[] participantIds)
	{
		if (Application.loadedLevelName == "World03") 
		{
			GoogleRealTime.PlayersDisconnected (participantIds);
		}
	}

    public void OnParticipantLeft(Participant participantId)
    {
        if (Application.loadedLevelName == "World03")
        {
            GoogleRealTime.PlayerDisconnected(participantId);
        }
    }
	
	public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data)
	{
		if (Application.loadedLevelName == "World03") 
		{
			// The first two bytes are read as a char tag that picks the handler, and unknown tags
			// are ignored.
			char realMessage = System.BitConverter.ToChar(data, 0);
			if(realMessage == 'U')
				GoogleRealTime.ControlsUpdate (isReliable, senderId, data); 
			else if (realMessage =='S')
				GoogleRealTime.ScoreUpdate (isReliable, senderId, data); 
			else if (realMessage =='G')
				GoogleRealTime.GasUpdate (isReliable, senderId, data); 
			else if (realMessage =='I')
				GoogleRealTime.SetOnlinePlayerCarID (isReliable, senderId, data); 
			else if(realMessage == 'F')
				GoogleRealTime.EndGame();
		}
	}
}
