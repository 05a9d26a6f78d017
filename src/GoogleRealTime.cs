/*
 * Runs a real-time Google Play Games car match on each device: it spawns the local car plus one
 * remotely driven car per other participant, streams local input and transform each frame while
 * playing, and keeps a score leaderboard up to a goal. Awake copies inspector references into
 * static fields so the static receive handlers and connection callbacks can reach them. Each
 * outgoing message starts with a two-byte char tag from BitConverter followed by fixed-offset
 * fields, which is why every reader starts at offset 2. The inputSystems entries and the
 * multiplayerCars objects are matched to each other by participant id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Linq;

#pragma warning disable 219

public class GoogleRealTime : MonoBehaviour {
	private const int MinOppenents = 1;
	private const int MaxOppenents = 3;
	private const int GameVariant = 0;

	public Text connectionStatus;
	public Text playersNamesText;
	public Text roomLoading;
	public Text onlinePlayersCount;
	public Text recievedData;
    public GameObject[] cars;
	public GameObject[] onlineCars;
	public static GameObject onlineCar;
	public Transform[] respawnPoints;
	private static GameObject currentCar;
    public Slider feulBar;
    public GameObject healthBar;
	public GameObject smallCam;
	public GameObject bigCam;
	/// <summary>
	/// One entry per remote participant, keyed by its id. PreGameSetup or NewPlayersConnected
	/// creates the entries, and the receive handlers update them in place.
	/// </summary>
	public static List<OnlineInputSystem> inputSystems;
	/// <summary>
	/// Spawned remote cars. Each links back to its inputSystems entry through OnlineCarEngine, and
	/// the disconnect handlers use that link to find the car to destroy.
	/// </summary>
	public static List<GameObject> multiplayerCars;
	private float nextBroadcastTime;
	public GameObject gameOverCanvas;
	public static GameObject m_gameOverCanvas;
	public Text gameOverMsg;
	public static Text m_gameOverMsg;
	public Text winnerName;
	public static Text m_winnerName;

	/// <summary>
	/// Local player's score. Remote scores live on each inputSystems entry.
	/// </summary>
	public static int score;

    public GameObject m_driftCone;
	public static GameObject driftCone;
    public GameObject[] m_gasTanks;
	public static GameObject[] gasTanks;

	private float remainingTime;
	private bool gameStarted;
	public Text timerText;

	private bool laterTimerSet;

	/// <summary>
	/// Static so the static EndGame can set it. While it is true, Update stops sending input
	/// packets.
	/// </summary>
	private static bool gameOver;

	public Text[] m_playerNamesTextArr;
	public Text[] m_playerScoresTextArr;

	public static Text[] playerNamesTextArr;
	public static Text[] playerScoresTextArr;

	/// <summary>
	/// Score that ends the match once Scored reaches it. Awake and LeftRoom reset it to 10.
	/// </summary>
	public static int goal;

	public GameObject playerCanvas;
	private static GameObject m_playerCanvas;
	
	public static Text m_playersNamesText = null;

	#region callbacks

	/// <summary>
	/// Sends the local car choice, registers remote participants, waits 10 seconds, then sends the
	/// car ID again before StartGame spawns cars from each entry's carIndex.
	/// </summary>
	IEnumerator CountDownToStart()
	{
		BroadcastMyCarID();
		PreGameSetup();
		yield return new WaitForSeconds(10f);
		BroadcastMyCarID();
		StartGame();

	}
	
	/// <summary>
	/// The static copies must be set here before any handler runs. The loop needs at least four
	/// entries in m_playerNamesTextArr, m_playerScoresTextArr and m_gasTanks, and onlineCars needs
	/// at least one.
	/// </summary>
	void Awake()
	{
		onlineCar = onlineCars[0];

		playerNamesTextArr = new Text[4];
		playerScoresTextArr = new Text[4];
		gasTanks = new GameObject[4];

		inputSystems = new List<OnlineInputSystem>();
		multiplayerCars = new List<GameObject>();

		for(int i = 0; i < 4; i++){
			playerNamesTextArr [i] = m_playerNamesTextArr [i];
			playerScoresTextArr [i] = m_playerScoresTextArr [i];
			gasTanks [i] = m_gasTanks [i];
		}
		driftCone = m_driftCone;
		onlinePlayersCount.text = "0";
		playersNamesText.text = string.Empty;
		StartCoroutine("CountDownToStart");
		goal = 10;
		score = 0;
		m_playersNamesText = playersNamesText;

		m_playerCanvas = playerCanvas;
		m_gameOverCanvas = gameOverCanvas;
		m_gameOverMsg = gameOverMsg;
		m_winnerName = winnerName;
	}

	#endregion

	#region Button Methods

	/// <summary>
	/// Leaves the room and shows a video ad before loading the selection scene.
	/// </summary>
	public void LeaveRoomButton(){
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        UnityAdsHelper.ShowVideoAd();
		Application.LoadLevel ("CarSelectionScene");
	}

	/// <summary>
	/// Flips both cameras, so if they start in opposite states exactly one stays active.
	/// </summary>
	public void ChangeCameraButton(){
		smallCam.SetActive (!smallCam.activeSelf);
		bigCam.SetActive (!bigCam.activeSelf);
	}

	#endregion

	/// <summary>
	/// Reliable message with the 'I' tag in bytes 0-1 and the car index after it.
	/// SetOnlinePlayerCarID reads that index back as an Int32 at offset 2 and needs at least 6
	/// bytes.
	/// </summary>
	public void BroadcastMyCarID()
	{
		List<byte> messageData = new List<byte>();
		char messageType = 'I';
		messageData.AddRange(BitConverter.GetBytes(messageType));

		messageData.AddRange (BitConverter.GetBytes (CurrentPlay.selectedCar));

		byte[] data = messageData.ToArray();
		bool isReliable = true;

		// Broadcast to all players, as direction and action matters to all participants
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(
			isReliable, data);
	}
	
	/// <summary>
	/// Streams local state once per frame, only after a spawn has set currentCar and until EndGame
	/// sets gameOver.
	/// </summary>
	public void Update(){
		if (!gameOver && currentCar != null) {
			OnlineUpdate ();
		}
	}

	/// <summary>
	/// Called when the local score reaches goal. It refreshes the rows, settles the result locally,
	/// then sends a reliable 'F' message with the final score as an Int32 at offset 2.
	/// </summary>
	public void GameOver(){
		UpdateLeaderboard ();
		EndGame ();
		List<byte> messageData = new List<byte>();
		char messageType = 'F';
		messageData.AddRange(BitConverter.GetBytes(messageType));
		messageData.AddRange (BitConverter.GetBytes (score));
		byte[] data = messageData.ToArray();
		bool isReliable = true;
		// Broadcast to all players, as direction and action matters to all participants
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(
			isReliable, data);
	}

	/// <summary>
	/// Sorts all scores in descending order and compares the top one with the local score, so a tie
	/// at the top counts as a local win. For example, local 10 against remotes 10 and 4 shows YOU
	/// WIN!.
	/// </summary>
	public static void EndGame(){
		List<int> scoresList = new List<int> ();
		List<Participant> players = new List<Participant> ();
		players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();

		foreach(OnlineInputSystem input in inputSystems){
			scoresList.Add (input.score);
		}
		scoresList.Add (score);
		scoresList.Sort ();
		scoresList.Reverse ();

		if(scoresList[0] == score){
			m_gameOverMsg.text = "YOU WIN!";
			m_winnerName.text = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().DisplayName+"Won the match";
			// A win is counted both in PlayerPrefs and in GameSave, and the GameSave total is
			// reported to the leaderboard.
			PlayerPrefs.SetInt("multiplayerPoints",PlayerPrefs.GetInt("multiplayerPoints")+1);
			GameSave.multiplayerPoints++;
			GooglePlayManager.ReportMultiplayerToLeaderboard(GameSave.multiplayerPoints);
		} else{
			m_gameOverMsg.text = "YOU LOSE!";
			// If several remote players share the top score, the last matching one in inputSystems
			// is named.
			foreach(OnlineInputSystem input in inputSystems){
				if(scoresList[0] == input.score){
					Participant winner = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetParticipant(input.id);
					
					m_winnerName.text = winner.DisplayName+"Won the match";
				}
			}
		}
		gameOver = true;
		m_playerCanvas.SetActive (false);
		m_gameOverCanvas.SetActive (true);
		// Clears GlobalInput go, handBrake and steering so no held input carries over after the
		// match.
		GlobalInput.go = 0f;
		GlobalInput.handBrake = false;
		GlobalInput.steering = 0f;
	}

	/// <summary>
	/// Sets the result text using the same descending-score comparison as EndGame, then waits 8
	/// seconds.
	/// </summary>
	IEnumerator PrepareNewGame(){
		List<int> scoresList = new List<int> ();
		List<Participant> players = new List<Participant> ();
		players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();

		foreach(OnlineInputSystem input in inputSystems){
			scoresList.Add (input.score);
		}
		scoresList.Add (score);
		scoresList.Sort ();
		scoresList.Reverse ();

		if(scoresList[0] == score){
			playersNamesText.text = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().DisplayName+" WINS !!!";
			playersNamesText.text = "YOU WIN!";
		} else{
			playersNamesText.text = "YOU LOSE!";
		}
		yield return new WaitForSeconds (8f);
	}

    /// <summary>
    /// Destroys every spawned car and respawns them for a 300-second round (5 * 60). Remote cars
    /// are rebuilt from the existing inputSystems entries, so each entry's score and carIndex carry
    /// into the new round.
    /// </summary>
    public void NewGame()
    {
		if (currentCar != null) {
			Destroy (currentCar);
		}

		foreach(GameObject car in multiplayerCars){
			Destroy (car);
		}
		// Clearing the list keeps it from holding destroyed objects that later lookups would
		// touch.
		multiplayerCars.Clear ();

        remainingTime = (5 * 60);
		gameStarted = true;
		gameOver = false;

		List<Participant> players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		List<string> playerIds = new List<string>();
		for(int i = 0; i < players.Count; i++){
			if(players[i].ParticipantId != GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId){
				foreach(OnlineInputSystem input in inputSystems){
					if(input.id == players[i].ParticipantId){
						// The spawn point is the participant's index in the connected list, so
						// respawnPoints needs one entry per participant.
						GameObject playerCar = (GameObject)Instantiate (OnlineCarPrefab (input.carIndex), respawnPoints[i].position, Quaternion.identity);
						playerCar.GetComponent<OnlineCarEngine> ().onlineInputSystem = input;
						multiplayerCars.Add (playerCar);
						break;
					}
				}
			}
			else{
                // The local car gets the scene's fuel slider and health bar, and its transform is
                // published through CurrentPlay.
                currentCar = (GameObject)Instantiate(cars [CurrentPlay.selectedCar], respawnPoints[i].position, Quaternion.identity);
		        CurrentPlay.currentCarTransform = currentCar.transform;
                currentCar.GetComponent<NewCarEngine>().fuelBar = feulBar;
                currentCar.GetComponent<DamageSystem>().healthBar = healthBar;
            }
		}
		UpdateLeaderboard ();
    }

	/// <summary>
	/// Rebuilds four rows sorted by score, highest first. The local player takes the first row that
	/// has its score, and other rows show remote entries with that row's score. Example: local 5
	/// with remotes 5 and 3 sorts to [5,5,3], so row 0 is local 5/10, row 1 is the remote with 5
	/// and row 2 is the remote with 3. Only three remote entries fit beside the local row.
	/// </summary>
	public static void UpdateLeaderboard(){
		for(int i = 0; i < 4; i++){
			playerNamesTextArr[i].text = string.Empty;
			playerScoresTextArr[i].text = string.Empty;
		}
		//for the newGam(), Leaderboard is updated once. Hence, add your own score to create the leaderboard

		List<int> scoresList = new List<int> ();
		List<Participant> players = new List<Participant> ();
		players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();

		foreach(OnlineInputSystem input in inputSystems){
			scoresList.Add (input.score);
		}
		scoresList.Add (score);
		scoresList.Sort ();
		scoresList.Reverse ();
		// done stops the local player from also claiming later rows that have an equal score.
		bool done = false;
		for(int i = 0; i < scoresList.Count; i++){
			if(scoresList[i] == score && !done){
				playerNamesTextArr[i].text = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().DisplayName;
				playerScoresTextArr [i].text = score.ToString()+"/"+goal.ToString();
				done = true;
			} else{
				foreach(OnlineInputSystem input in inputSystems){
					if(input.score == scoresList[i]){
						Participant player = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetParticipant(input.id);
						playerNamesTextArr[i].text = player.DisplayName;
						playerScoresTextArr [i].text = input.score.ToString()+"/"+goal.ToString();
					}
				}
			}
		}
	}

	/// <summary>
	/// Sends a reliable 10-byte 'S' message with the new score as an Int32 at offset 2 and the
	/// drift cone position at offset 6, matching what ScoreUpdate reads. The goal check runs after
	/// sending, so peers receive the final score before GameOver.
	/// </summary>
	public void Scored(int newPos){
		score++;
		UpdateLeaderboard ();
		List<byte> messageData = new List<byte>();
		char messageType = 'S';
		messageData.AddRange(BitConverter.GetBytes(messageType));
		messageData.AddRange(BitConverter.GetBytes(score));
		messageData.AddRange (BitConverter.GetBytes (newPos));
		byte[] data = messageData.ToArray();
		bool isReliable = true;
		// Broadcast to all players, as direction and action matters to all participants
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(
			isReliable, data);
		if (score >= goal) {
			GameOver ();
		}
	}

	/// <summary>
	/// Reliable 10-byte 'G' message with the tank index at offset 2 and the new position at offset
	/// 6, which GasUpdate decodes.
	/// </summary>
	public void FuelTankUsed(int id, int newPos){
		List<byte> messageData = new List<byte>();
		char messageType = 'G';
		messageData.AddRange(BitConverter.GetBytes(messageType));
		messageData.AddRange(BitConverter.GetBytes(id));
		messageData.AddRange (BitConverter.GetBytes (newPos));
		byte[] data = messageData.ToArray();
		bool isReliable = true;
		// Broadcast to all players, as direction and action matters to all participants
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(
			isReliable, data);
	}

	/// <summary>
	/// Unreliable 35-byte 'U' packet. The go and steering floats sit at offsets 2 and 6, the
	/// handbrake bool at 10, the position floats at 11, 15 and 19, and the Euler rotation floats at
	/// 23, 27 and 31, matching ControlsUpdate. A lost packet is replaced by the next frame's full
	/// state.
	/// </summary>
	public void OnlineUpdate()
	{
		List<byte> messageData = new List<byte>();
		char messageType = 'U';

		messageData.AddRange(BitConverter.GetBytes(messageType));
		messageData.AddRange(BitConverter.GetBytes(GlobalInput.go));
		messageData.AddRange(BitConverter.GetBytes(GlobalInput.steering));
		messageData.AddRange(BitConverter.GetBytes(GlobalInput.handBrake));

		messageData.AddRange(BitConverter.GetBytes(currentCar.transform.position.x));
		messageData.AddRange(BitConverter.GetBytes(currentCar.transform.position.y));
		messageData.AddRange(BitConverter.GetBytes(currentCar.transform.position.z));

		messageData.AddRange(BitConverter.GetBytes(currentCar.transform.rotation.eulerAngles.x));
		messageData.AddRange(BitConverter.GetBytes(currentCar.transform.rotation.eulerAngles.y));
		messageData.AddRange(BitConverter.GetBytes(currentCar.transform.rotation.eulerAngles.z));

		byte[] data = messageData.ToArray();
		bool isReliable = false;
			
		// Broadcast to all players, as direction and action matters to all participants
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(
			isReliable, data);
	}

	/// <summary>
	/// Creates one empty inputSystems entry per other participant. The receive handlers only update
	/// entries that already exist, so they need these to write into.
	/// </summary>
	public void PreGameSetup(){
		Debug.Log ("Game Starting...");
		connectionStatus.text = "Game Starting...";

		List<Participant> players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		
		for(int i = 0; i < players.Count; i++){
			if(players[i].ParticipantId != GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId){
				OnlineInputSystem input = new OnlineInputSystem ();
				input.id = players[i].ParticipantId;
				inputSystems.Add(input);
			}
		}
		UpdateLeaderboard ();
	}
	
	/// <summary>
	/// Spawns cars the same way NewGame does, but sets remainingTime to 55 seconds. Remote cars use
	/// whatever carIndex has arrived by then through 'I' messages.
	/// </summary>
	public void StartGame(){
		Debug.Log ("GameOn");
		remainingTime = (55);
		gameStarted = true;
		gameOver = false;

		List<Participant> players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		List<string> playerIds = new List<string>();
		for(int i = 0; i < players.Count; i++){
			if(players[i].ParticipantId != GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId){
				foreach(OnlineInputSystem input in inputSystems){
					if(input.id == players[i].ParticipantId){
						GameObject playerCar = (GameObject)Instantiate (OnlineCarPrefab (input.carIndex), respawnPoints[i].position, Quaternion.identity);
						playerCar.GetComponent<OnlineCarEngine> ().onlineInputSystem = input;
						multiplayerCars.Add (playerCar);
						break;
					}
				}
			}
			else{
				currentCar = (GameObject)Instantiate(cars [CurrentPlay.selectedCar], respawnPoints[i].position, Quaternion.identity);
				CurrentPlay.currentCarTransform = currentCar.transform;
				currentCar.GetComponent<NewCarEngine>().fuelBar = feulBar;
				currentCar.GetComponent<DamageSystem>().healthBar = healthBar;
			}
		}
		UpdateLeaderboard ();
	}

	/// <summary>
	/// Falls back to the first prefab for any out-of-range index. For example, index 7 or -1 with
	/// four prefabs returns onlineCars[0].
	/// </summary>
	private GameObject OnlineCarPrefab(int index){
		if (index >= 0 && index < onlineCars.Length) {
			return onlineCars [index];
		}
		return onlineCars [0];
	}

	public static void ChangeDriftConePos(int newPos){
		driftCone.GetComponent<DriftConeTrigger> ().ChangePosition (newPos);
	}

	public static void ChangeFuelTankPos(int index, int newPos){
		gasTanks[index].GetComponent<OnlineFuelTank> ().ChangePosition (newPos);
	}

	/// <summary>
	/// Registers each connected participant listed in participantIds and spawns the first online
	/// prefab for it at the origin. Ids that are not among the connected participants are ignored.
	/// </summary>
	public static void NewPlayersConnected(string[] participantIds){
		List<Participant> players = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		List<string> newPlayers = new List<string>();

		foreach(Participant p in players.Where(x => participantIds.Contains(x.ParticipantId))){
			newPlayers.Add("OnPeersConnected: " + p.ParticipantId + ":" + p.DisplayName +"\n");
			
			OnlineInputSystem input = new OnlineInputSystem ();
			input.id = p.ParticipantId;
			inputSystems.Add(input);
			GameObject playerCar = (GameObject)Instantiate(onlineCar, Vector3.zero, Quaternion.identity);
			playerCar.GetComponent<OnlineCarEngine> ().onlineInputSystem = input;
			multiplayerCars.Add (playerCar);
		}
		
		string[] newPlayersStr = newPlayers.ToArray();
		foreach(string str in newPlayersStr){
		}

		List<Participant> test = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		UpdateLeaderboard ();
	}

	/// <summary>
	/// Iterates a snapshot of multiplayerCars so cars can be removed inside the loop. The inner
	/// loop breaks right after Remove so inputSystems is not changed mid-enumeration, and RemoveAll
	/// then drops any entry that had no car.
	/// </summary>
	public static void PlayersDisconnected(string[] participantIds){
		foreach(string disconnectedPlayers in participantIds){
			foreach(GameObject gm in multiplayerCars.ToArray()){
				if(gm.GetComponent<OnlineCarEngine>().onlineInputSystem.id == disconnectedPlayers){
					foreach(OnlineInputSystem i in inputSystems){
						if(i.id == disconnectedPlayers){
							inputSystems.Remove(i);
							break;
						}
					}
					GameObject.Destroy(gm);
					multiplayerCars.Remove(gm);
				}
			}
			inputSystems.RemoveAll(i => i.id == disconnectedPlayers);
		}
		UpdateLeaderboard ();
	}

	/// <summary>
	/// Applies the same cleanup as PlayersDisconnected, for a single participant.
	/// </summary>
	public static void PlayerDisconnected(Participant participantId){
		foreach(GameObject gm in multiplayerCars.ToArray()){
			if(gm.GetComponent<OnlineCarEngine>().onlineInputSystem.id == participantId.ParticipantId){
				Destroy (gm);
				multiplayerCars.Remove(gm);
				foreach(OnlineInputSystem i in inputSystems){
					if(i.id == participantId.ParticipantId){
						inputSystems.Remove(i);
						break;
					}
				}
			}
		}
		inputSystems.RemoveAll(i => i.id == participantId.ParticipantId);
		UpdateLeaderboard ();
	}

	/// <summary>
	/// Destroys the local car and resets the shared match state to Awake's defaults. gasTanks
	/// becomes an array of four empty slots.
	/// </summary>
	public static void LeftRoom(){
		if (currentCar != null) {
			Destroy(currentCar);
		}
		score = 0;
		gasTanks = new GameObject[4];
		inputSystems = new List<OnlineInputSystem>();
		multiplayerCars = new List<GameObject>();
		for(int i = 0; i < 4; i++){
			playerNamesTextArr[i].text = string.Empty;
			playerScoresTextArr[i].text = string.Empty;
		}
		goal = 10;
		UpdateLeaderboard ();
	}

	/// <summary>
	/// Needs the full 35-byte layout that OnlineUpdate writes, so null or shorter packets are
	/// dropped. lastUpdateTime records the Time.time of arrival.
	/// </summary>
	public static void ControlsUpdate(bool isReliable, string senderId, byte[] data){
		if (data == null || data.Length < 35) {
			return;
		}
		foreach(OnlineInputSystem i in inputSystems){
			if(i.id == senderId){
				i.go = BitConverter.ToSingle(data, 2);
				i.steering = BitConverter.ToSingle(data, 6);
				i.handbrake = BitConverter.ToBoolean (data, 10);
				i.posX = BitConverter.ToSingle(data, 11);
				i.posY = BitConverter.ToSingle(data, 15);
				i.posZ = BitConverter.ToSingle(data, 19);

				i.rotX = BitConverter.ToSingle(data, 23);
				i.rotY = BitConverter.ToSingle(data, 27);
				i.rotZ = BitConverter.ToSingle(data, 31);
				i.lastUpdateTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Reads the 10-byte 'S' layout from Scored: the sender's score at offset 2 and the drift cone
	/// position at offset 6.
	/// </summary>
	public static void ScoreUpdate(bool isReliable, string senderId, byte [] data){
		if (data == null || data.Length < 10) {
			return;
		}
		foreach(OnlineInputSystem i in inputSystems){
			if(i.id == senderId){
				i.score = BitConverter.ToInt32(data, 2);
				ChangeDriftConePos(BitConverter.ToInt32(data, 6));
			}
			UpdateLeaderboard();
		}
	}

	/// <summary>
	/// Reads the 'G' layout from FuelTankUsed. A tank index outside gasTanks, such as 4 with four
	/// tanks, is ignored.
	/// </summary>
	public static void GasUpdate(bool isReliable, string senderId, byte [] data){
		if (data == null || data.Length < 10) {
			return;
		}
		int gasTankId = BitConverter.ToInt32(data, 2);
		int newPos = BitConverter.ToInt32 (data, 6);
		if (gasTankId < 0 || gasTankId >= gasTanks.Length) {
			return;
		}
		ChangeFuelTankPos (gasTankId, newPos);
	}

	/// <summary>
	/// Reads the 'I' layout from BroadcastMyCarID and stores the car index on the sender's entry.
	/// An unknown sender changes nothing.
	/// </summary>
	public static void SetOnlinePlayerCarID(bool isReliable, string senderId, byte [] data){
		if (data == null || data.Length < 6) {
			return;
		}
		int carId = BitConverter.ToInt32(data, 2);
		foreach(OnlineInputSystem i in inputSystems){
			if(i.id == senderId){
				i.carIndex = carId;
			}
		}
	}
}
