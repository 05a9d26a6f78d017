using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-run state. Scene references are copied to statics in Awake so that static methods like
/// GameOver can reach the UI.
/// </summary>
public class CurrentPlay : MonoBehaviour {
	public static int selectedCar;
	public static int selectedMap;
	public static Transform currentCarTransform;
	
	public static int coins;
	public static int drift;
	public static int gasTanks;
	public static bool gameOver;

	public Text scoreText;
	public static Text x_scoreText;
	
	public static GameObject x_helpCanvas;
	public GameObject helpCanvas;

	public static GameObject x_gameOverCanvas;	//game over canvas to display current stats///////////////////////
	public GameObject gameOverCanvas;			//
	
	public static GameObject x_playCanvas;		// play Canvas to display play UI	//******************************
	public GameObject playCanvas;				//

	public static Text x_gameOverMsg;//Game over message
	public Text gameOverMsg;

	public static Text x_coinsCollected;		//Display coins Collected
	public Text coinsCollected;

	public static Text x_timePlayed;			//Display the amount of time the current game has lasted
	public Text timePlayed;

	public static Text x_fuelCollected;			//Display the amount of fuel collected
	public Text fuelCollected;

	public static Text x_totalDrifts;			//Display the total score obtained
	public Text totalDrifts;	

	public GameObject pauseCanvas;				//Trigger the Pause Menu with this if the GameObject is whats calling it
	
	public static GoogleRealTime listener;		//Basic Multiplayer code	*********************
	
	private static GameObject scoreCount;	// To store the score
	
	/// <summary>
	/// Runs on every level load, so the counters start from zero each run.
	/// </summary>
	void Awake(){
		
		x_scoreText = scoreText;

		x_playCanvas = playCanvas;
		x_gameOverCanvas = gameOverCanvas;

		x_gameOverMsg = gameOverMsg;

		x_coinsCollected = coinsCollected;
		x_timePlayed = timePlayed;
		x_fuelCollected = fuelCollected;
		x_totalDrifts = totalDrifts;
		x_helpCanvas = helpCanvas;
		
		coins = 0;			//To Set the coins, drift, gascan, gameOver to 0
		drift = 0;
		gasTanks = 0;
		gameOver = false;
	}
	
	public void Start(){
		// AddCoins writes through scoreCount, so coins must not be added before this Start has
		// run.
		scoreCount = GameObject.Find("CoinsCount");	//Capture the Score Game Object Count Tagged as CoinsCount
	}
	
	public static void AddCoins(int amount){		//What to do if coins are collected
		coins += amount;
		scoreCount.GetComponent<Text>().text = coins.ToString();	//display the Cins In Score Game Object
	}

	/// <summary>
	/// Drift points count as coins as well.
	/// </summary>
	public static void Drift(int value){			//What happens On Drift successful
		
		drift += value;								//Add to Total proper Drift score
		AddCoins (value);							//Also Add to Coin count
	}
	
	/// <summary>
	/// i = 1 means out of gas and i = 2 means car destroyed; other values leave the message
	/// unchanged. The ad and input reset run on every call, but the rest runs once per run because
	/// of gameOver.
	/// </summary>
	public static void GameOver(int i){				//Check if the Game is Actually Over if not keep the coins intact
		
		AdMobManager.ShowAd ();						// Show the Ad from the Admob Manager
		
		GlobalInput.go = 0f;						//Reset To 0  for Multiplayer
		GlobalInput.steering = 0f;					//Reset To 0  for Multiplayer
		GlobalInput.handBrake = false;				//Reset To 0  for Multiplayer
		
		if (!gameOver) 
		{
			float time = Time.timeSinceLevelLoad;					//Get the Play Time
			// For example, 3725 s gives "01:02:05".
			string timeString = string.Format("{0:00}:{1:00}:{2:00}", (int)(time/3600), (int)(time/60%60), (int)(time%60));
																	//Convert the PlayTime to 00:00:00 and Store it in a string
			gameOver = true;										//Just to be Sure set the GameOver Flag to True
			switch(i){
			case 1:
				x_gameOverMsg.text = "out of gas";					//Assigning the Message Accordingly to Display the Reason of Game Over
				break;
			case 2:
				x_gameOverMsg.text = "car destoroyed";
				break;
				
			}
			
			// Runs on the test track never change saved gold or stats.
			if(Application.loadedLevelName != "TestingTrackScene"){//To Check and Only Save the Current Game The User Just Ended Not Test Scene
				GameSave.totalGold += coins;											//accumolate all the Collected Coins to TotalGold
				GooglePlayManager.ReportGoldToLeaderboard( GameSave.totalGold);			//Update the Leaderboadrs With new Gold value
				PlayerPrefs.SetInt("gold",GameSave.totalGold);							//Store the Accumulated Collected Coins
			}
			x_coinsCollected.text = coins.ToString();					//Update the Coins Count ** Not much Use 
			
			x_timePlayed.text = timeString;								//Update the Time Count in the Game Over Canvas
			
			x_fuelCollected.text = gasTanks.ToString();					//Update the Total Fuel Tanks Collected in the Game Over Canvas
			
			x_totalDrifts.text = drift.ToString();						//Update the Total Score Gathered in the Game Over Menu
			
			x_playCanvas.SetActive(false);								//Show the GameOver and Hide the Play UI
			x_gameOverCanvas.SetActive(true);
			
			if(Application.loadedLevelName != "TestingTrackScene"){							//To Check and only Save Current Game the User Just Ended Not Test Scene

				// Per-map totals are the saved value plus this run, keyed by the map index.
				PlayerPrefs.SetFloat("times"+selectedMap, GameSave.times[selectedMap]+time);//Store the Current Course Time
				PlayerPrefs.SetInt("coins"+selectedMap, GameSave.coins[selectedMap]+coins);	//Store the Current Course Collected Coins
				PlayerPrefs.SetInt("drifts"+selectedMap, GameSave.drifts[selectedMap]+drift);//Store the Current Course Collected Drifts
				PlayerPrefs.SetInt("gasTanks"+selectedMap, GameSave.gasTanks[selectedMap]+gasTanks);	//Store the Current Course Collected GasTanks
				
				GooglePlayManager.ReportScoreToLeaderboard(drift);							//Report the Score to the Leader Board


				// Integer division: 250 coins gives 2 steps. The drift king step count is whole
				// minutes modulo 60.
				GooglePlayManager.IncrementAchievement("ACHIEVEMENT_ID_COLLECTABLES", coins/100);	//Update the Achievements with respecive Counts
				GooglePlayManager.IncrementAchievement("ACHIEVEMENT_ID_READY_TO_LEAVE", gasTanks);
				GooglePlayManager.IncrementAchievement("ACHIEVEMENT_ID_TUNER", drift/100);
				GooglePlayManager.IncrementAchievement("ACHIEVEMENT_ID_DRIFTKING", (int)(time/60%60));
				GooglePlayManager.UnlockAchievement("ACHIEVEMENT_ID_GAMEMASTER");
			}
		} 
	}
	
	public void HomeButton(){										//Button Attached to the Game Over Canvas to go home (CarSelection Screen)
		// timeScale is global and pausing sets it to 0, so it must be restored before leaving.
		Time.timeScale = 1;
		Application.LoadLevel("CarSelectionScene");
	}
	
	public void PauseCanvasButton(){								//To Attach to the Game Objects to trigger Pause Menu ****
		playCanvas.SetActive (false);
		pauseCanvas.SetActive (true);
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Unlike PauseCanvasButton, this leaves Time.timeScale unchanged.
	/// </summary>
	public void OnlinePauseCanvasButton(){							//To Trigger the PauseMenu in Multiplayer Mode
		playCanvas.SetActive (false);
		pauseCanvas.SetActive (true);
	}
	
	public void ContinueButton(){									//To Game Back when the Pause Menu is Triggered ****
		Time.timeScale = 1f;
		pauseCanvas.SetActive (false);
		playCanvas.SetActive (true);
	}

	public void HelpRolledOver(){
		// Keeps only the yaw, which sets the car upright where it stands.
		Quaternion currY = Quaternion.Euler (0, currentCarTransform.rotation.eulerAngles.y, 0);
		currentCarTransform.rotation = currY;
		x_helpCanvas.SetActive (false);
	}
}
