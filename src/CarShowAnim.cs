using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Soomla.Store;

/// <summary>
/// Car selection screen: slides car models in and out, shows their stat bars, and handles
/// unlocking, upgrades and coin purchases.
/// </summary>
public class CarShowAnim : MonoBehaviour {
	private bool canChange;		//To Change or not to Change that is the Question*******
	
	private GameObject nextCar;		// The Car that will be instantiated after this one
	private GameObject prevCar;		// The Car that was instantiated before
	
	/// <summary>
	/// Static, so the selected car is kept when this scene is loaded again.
	/// </summary>
	public static int currentCarIndex;	//The index of the car currently selected in the CarSelectionScene
	public GameObject[] cars;		//Array that stores Car Models

	private int speed;			//Car's Current Speed
	private int handling;			//Car's Current Handling or drift points
	private int fuel;			//Car's Current Fuel Capacity
	private int health;			//Car's Current Health

	/// <summary>
	/// 1 means the player owns the car and 0 means it is locked; UpdateBars shows the locked UI on
	/// 0.
	/// </summary>
	private int locked;			//To Check if the Car is locked or not
	public GameObject[] bars;		//To Update the Progress Bars

	public Text goldText;			//Gold text to display gold

	public GameObject buyPanel;		//Buy Panel Gameobject
	public Text buyQuestion;		//Question to buyer in Different Scenarios
	public Text youHaveCount;		//To display the Gold player currently having
	public Text costCount;			//To display the cost of the item to buy
	/// <summary>
	/// 1 speed, 2 handling, 3 fuel, 4 health, 5 unlock, 0 nothing chosen; BuyButtonYes switches on
	/// this.
	/// </summary>
	private int item;			//To select the item to buy
	private int currentItemCost;		//Current Cost of the item to buy
	private bool canBuy;			//Check if the player wants to buy or not

	public GameObject goToStorePanel;	//Canvas to display when player wants to buy more than there current gold
	public GameObject carSelectCanvas;	//Canvas Game Object for the Car Selection UI
	public GameObject storeCanvas;		//Game Object For the Store Canvas UI
	public GameObject lockedCanvas;		//Game Object for the Locked Canvas UI
	public GameObject leaderBoardCanvas;	//Game Object for the leaderBoardCanvas UI
	public GameObject gameModeCanvas;	//Game Object for the gameModeCanvas UI
	public GameObject multiplayerCanvas;	//Game Object for the multiplayerCanvas UI
	public GameObject invitaionCanvas;	//Game Object for the invitationCanvas UI
	public GameObject settingsCanvas;	//Game Object for the settingsCanvas UI

	public Text unlockPrice;		//Current unlock Price of the car

	/// <summary>
	/// Indexed by the car's current level in that stat, giving the cost of the next level; the
	/// length is the number of levels that can be bought.
	/// </summary>
	public int[] speedCosts;		//Array that stores speed points
	public int[] driftCosts;		//Array that stores drift points
	public int[] fuelCosts;			//Array That stores fuel Capacity
	public int[] healthCosts;		//Array That stores Health

	public int[] unlockCosts;		//Array that stores unlock prices of all the cars

	void Start ()				//This gets Called on Awake
	{
		// Cars enter at x = 25 and Update slides them left to the centre at x = 0.
		nextCar = Instantiate (cars [currentCarIndex], new Vector3(25f,0f,0f),Quaternion.identity) as GameObject;

		//To Get the Current Attributes of the Selected Card
		speed = GameSave.speeds[currentCarIndex];		
		handling = GameSave.handlings [currentCarIndex];	
		fuel = GameSave.fuelCapacities [currentCarIndex];	
		health = GameSave.healths [currentCarIndex];

		locked = GameSave.locks [currentCarIndex];

		UpdateBars ();				//To Get the Progress Bars Updated According to the current state of the Car

		// No car is leaving yet, so a change may start at once.
		canChange = true;			//To Trigger the Animation of Changing the Current Car 

		goldText.text = PlayerPrefs.GetInt ("gold").ToString();		//To Display the Current Gold

		//SOOMLA sHIT ***********************************************************************************

		//To initialize the Store ***********************************************************************
		StoreEvents.OnMarketPurchase += OnMarketPurchaseListener;				// Execute this Function When a Purchase is Successful

		// The store is initialised once per run of the app; a reloaded scene skips this.
		if(!SoomlaStore.Initialized){
			StoreEvents.OnSoomlaStoreInitialized += OnSoolmaStoreInitializedListener;		//Execute this Function After Store is Initialized

			SoomlaStore.Initialize(new StoreItems());
		}
		//***********************************************************************************************
		//***********************************************************************************************
	}

	void Update ()
	{

		//Lets the Player FUCK OFF ***********************************************************************
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();				//Grant them a nice Permission to FUCK OFFFFFF...
		}
		//***********************************************************************************************
		//***********************************************************************************************
		if (prevCar != null) {			//To ROTATE and Remove the Previous Current Car till Prev.X == 25 *******
			// Turns 25 degrees per second about Y while leaving.
			prevCar.transform.Rotate (new Vector3 (0, 25, 0) * Time.deltaTime);			//NODE :: 25 Not a very Good Mathametical Approach...
			// The old car slides right at 20 units per second back to x = 25, where new cars
			// spawn. Only when it is destroyed may another change begin.
			if (prevCar.transform.position.x < 25f) {
				prevCar.transform.Translate(Vector3.right * Time.deltaTime*20f, Space.World);
			} else {
				Destroy (prevCar);
				canChange = true;					//Grant permission for Changing the current Car
			}
		}
		//***********************************************************************************************
		//***********************************************************************************************

		if (nextCar != null) {				//To Display the Next Car and Slowly move it towards the Center of the Scene
			nextCar.transform.Rotate (new Vector3 (0, 25, 0) * Time.deltaTime);
			// Moves left at 25 units per second until x is no longer above 0, so it can stop up to
			// one frame's step past centre (about 0.42 at 60 fps).
			if (nextCar.transform.position.x > 0f) {
				nextCar.transform.Translate(Vector3.left * Time.deltaTime*25f, Space.World);
			}
		}
	}

	public void SelectNext(){				//To Change to the Next Car ***********************
		
		// canChange blocks a second change until the outgoing car reaches x = 25 and is destroyed.
		if (canChange) {										//Only if the Animation is no in progress
			canChange = false;
			// From the last index, -1 followed by the ++ below wraps to 0.
			if (currentCarIndex == (cars.Length - 1)) {
				currentCarIndex = -1;
			}
			prevCar = nextCar;
			currentCarIndex++;
			// Takes the outgoing car's rotation so the spin looks continuous.
			nextCar = Instantiate (cars [currentCarIndex], new Vector3(25f,0f,0f), prevCar.transform.rotation) as GameObject;
			CurrentPlay.selectedCar = currentCarIndex;						//Call this  function every time the Current Car Index Changes

			//Update the Attributes of the Next Car
			speed = GameSave.speeds [currentCarIndex];
			handling = GameSave.handlings [currentCarIndex];
			fuel = GameSave.fuelCapacities [currentCarIndex];
			health = GameSave.healths [currentCarIndex];
			locked = GameSave.locks [currentCarIndex];
			
			UpdateBars();
		}
	}
	//*******************************************************************************************

	public void SelectPrev(){					//To Change to the Prev Car ********************
		
		if (canChange) {
			canChange = false;			//Revoke the Permission for Another Change Since an Animatiion is Already PlayingW
			// From 0, Length followed by the -- below wraps to the last index.
			if (currentCarIndex == 0) {		//To Loop trough the cars
				currentCarIndex = cars.Length;
			}
			prevCar = nextCar;
			currentCarIndex--;
			nextCar = Instantiate (cars [currentCarIndex], new Vector3(25f,0f,0f), prevCar.transform.rotation) as GameObject;
			CurrentPlay.selectedCar = currentCarIndex;							//Call this  function everytime the Current Car Index Changes

			//Update the Attributes of the Prev Car
			speed = GameSave.speeds[currentCarIndex];
			handling = GameSave.handlings [currentCarIndex];
			fuel = GameSave.fuelCapacities [currentCarIndex];
			health = GameSave.healths [currentCarIndex];
			locked = GameSave.locks [currentCarIndex];

			UpdateBars();			//To Show the attributes with Bars
		}
	}
	//*********************************************************************************************

	public void LoadLevel(int levelIndex){								//To Pass the Current Car Index and Select Level Scene ****
		CurrentPlay.selectedCar = currentCarIndex;
		// Only an owned car (1) moves on to level selection.
		if (locked == 1) {					//Only load the LevelScene if the Current Car is not LOCK(locked != 0)
			Application.LoadLevel ("LevelSelectionScene");
		}
	}
	//*********************************************************************************************

	public void UpdateBars(){						//To Update the Current Attribute Values ****
		// Bar order is speed, handling, fuel, health.
		bars [0].SendMessage ("UpdatePoints", speed);			//Sends the current value to bar to display the Current values
		bars [1].SendMessage ("UpdatePoints", handling);
		bars [2].SendMessage ("UpdatePoints", fuel);
		bars [3].SendMessage ("UpdatePoints", (float)health);

		if (locked == 0) {						//if locked show locked UI
			unlockPrice.text = unlockCosts[currentCarIndex].ToString();
			lockedCanvas.SetActive(true);
		} else {
			lockedCanvas.SetActive(false);
		}
	}
	//*********************************************************************************************


	public void UnlockButton(){			//Functions to get called when various upgrade buttons are tapped ***************

		buyQuestion.text = "Buy this car?";
		item = 5;
		currentItemCost = unlockCosts[currentCarIndex];
		youHaveCount.text = GameSave.totalGold.ToString();
		costCount.text = currentItemCost.ToString ();
		// BuyButtonYes uses canBuy without checking gold again, so it reflects gold at the time
		// the panel opened.
		if (GameSave.totalGold >= currentItemCost) {
			canBuy = true;
		} else {
			canBuy = false;
		}
		buyPanel.SetActive (true);
	}

	public void UpgradeSpeed(){

		// Only for owned cars and only while a next level exists. A level equal to
		// speedCosts.Length is maxed, so speedCosts[speed] stays in range.
		if (locked == 1 && speed <= (speedCosts.Length - 1)) {						//Only upgrade if the Car is unlocked
			buyQuestion.text = "Upgrade Car Engine?";
			item = 1;
			currentItemCost = speedCosts [speed];  					//Get the cost of next Upgrade
			youHaveCount.text = GameSave.totalGold.ToString ();
			costCount.text = currentItemCost.ToString ();
			if (GameSave.totalGold >= currentItemCost) {
				canBuy = true;
			} else {
				canBuy = false;
			}
			buyPanel.SetActive (true);
		}

	}

	public void UpgradeHandling(){
		
		if (locked == 1 && handling <= (driftCosts.Length - 1)) {					//Only upgrade if the Car is unlocked
			buyQuestion.text = "Upgrade Drifting?";
			item = 2;
			currentItemCost = driftCosts [handling];
			youHaveCount.text = GameSave.totalGold.ToString ();
			costCount.text = currentItemCost.ToString ();
			if (GameSave.totalGold >= currentItemCost) {
				canBuy = true;
			} else {
				canBuy = false;
			}
			buyPanel.SetActive (true);
		}
		
	}

	public void UpgradeFuelCapacity(){
		
		if (locked == 1 && fuel <= (fuelCosts.Length - 1)) {						//Only upgrade if the Car is unlocked
			buyQuestion.text = "Upgrade Fuel Capacity?";
			item = 3;
			currentItemCost = fuelCosts [fuel];
			youHaveCount.text = GameSave.totalGold.ToString ();
			costCount.text = currentItemCost.ToString ();
			if (GameSave.totalGold >= currentItemCost) {
				canBuy = true;
			} else {
				canBuy = false;
			}
			buyPanel.SetActive (true);
		}
		
	}

	public void UpgradeHealth(){
		
		if (locked == 1 && health <= (healthCosts.Length-1)) {					//Only upgrade if the Car is unlocked
			buyQuestion.text = "Upgrade Car Health?";
			item = 4;
			currentItemCost = healthCosts [health];
			youHaveCount.text = GameSave.totalGold.ToString ();
			costCount.text = currentItemCost.ToString ();
			if (GameSave.totalGold >= currentItemCost) {
				canBuy = true;
			} else {
				canBuy = false;
			}
			buyPanel.SetActive (true);
		}
		
	}


	/// <summary>
	/// Applies the item chosen by the last Unlock or Upgrade call. Each case updates both the
	/// GameSave array and the local copy that UpdateBars reads.
	/// </summary>
	public void BuyButtonYes(){					//Upgrade the Car **************************

		if (canBuy)	//if they have enough gold call all these functions
		{
			switch (item)
			{
			case 1:
				GameSave.speeds [currentCarIndex]++;
				speed++;
				// Charges the cost fixed when the panel opened.
				GameSave.totalGold -= currentItemCost;
				goldText.text = GameSave.totalGold.ToString();
				GameSave.SaveCurrentCar(currentCarIndex);
				UpdateBars ();
				item = 0;
				buyPanel.SetActive (false);
				break;
			
			case 2:
				GameSave.handlings [currentCarIndex]++;
				handling++;
				GameSave.totalGold -= currentItemCost;
				goldText.text = GameSave.totalGold.ToString();
				GameSave.SaveCurrentCar(currentCarIndex);
				UpdateBars ();
				item = 0;
				buyPanel.SetActive (false);
				break;
			
			case 3:
				GameSave.fuelCapacities [currentCarIndex]++;
				fuel++;
				GameSave.totalGold -= currentItemCost;
				goldText.text = GameSave.totalGold.ToString();
				GameSave.SaveCurrentCar(currentCarIndex);
				UpdateBars ();
				item = 0;
				buyPanel.SetActive (false);
				break;
			
			case 4:
				GameSave.healths [currentCarIndex]++;
				health++;
				GameSave.totalGold -= currentItemCost;
				goldText.text = GameSave.totalGold.ToString();
				GameSave.SaveCurrentCar(currentCarIndex);
				UpdateBars ();
				item = 0;
				buyPanel.SetActive (false);
				break;
			
			case 5:
				GameSave.locks [currentCarIndex] = 1;
				locked = 1;
				GameSave.totalGold -= currentItemCost;
				goldText.text = GameSave.totalGold.ToString();
				GameSave.SaveCurrentCar(currentCarIndex);
				UpdateBars ();
				item = 0;
				buyPanel.SetActive (false);
				break;
			default:
				print("Error no Item selected to buy: "+item);
				break;
			}					
			
		}
		else
		{				
			item = 0;
			buyPanel.SetActive(false);
			goToStorePanel.SetActive(true);
		}
		
	}
	//***********************************************************************************************

	public void BuyButtonNo(){				//Cancel the Purchase *************************
		item = 0;
		buyPanel.SetActive (false);
	}
	//***********************************************************************************************

	//Store stuff 

	public void StoreButton(){						//Load the Store

		goToStorePanel.SetActive (false);
		carSelectCanvas.SetActive (false);
		lockedCanvas.SetActive (false);
		storeCanvas.SetActive (true);
		SoomlaStore.StartIabServiceInBg ();
	}

	/// <summary>
	/// Gold is only granted when the ad plays to the end; a skipped or failed ad gives nothing.
	/// </summary>
	public void RewardedVideo(int value){				//For when the RewardVideo is working

		if (Advertisement.IsReady ()) {
			ShowOptions opts = new ShowOptions();
			opts.resultCallback = result =>
			{
				if (result == ShowResult.Finished) {

					GameSave.totalGold += value;
					// Saved under the same "gold" key that Start reads.
					PlayerPrefs.SetInt("gold",GameSave.totalGold);
					goldText.text = GameSave.totalGold.ToString();
					GooglePlayManager.ReportGoldToLeaderboard( GameSave.totalGold);
					storeCanvas.SetActive (false);
					lockedCanvas.SetActive (true);
					carSelectCanvas.SetActive (true);
					SoomlaStore.StopIabServiceInBg ();
					UpdateBars();
				}
			};
			
			Advertisement.Show (null, opts);
		}
	}

	/// <summary>
	/// Also called by OnMarketPurchaseListener after a store purchase; it leaves the store UI and
	/// saves gold.
	/// </summary>
	public void BuyTicket(int value){					//when the player buys a Ticket

			GameSave.totalGold += value;
			PlayerPrefs.SetInt("gold",GameSave.totalGold);
			goldText.text = GameSave.totalGold.ToString();
			GooglePlayManager.ReportGoldToLeaderboard( GameSave.totalGold);
			storeCanvas.SetActive (false);
			lockedCanvas.SetActive (true);
			carSelectCanvas.SetActive (true);
			SoomlaStore.StopIabServiceInBg ();
			UpdateBars();
	}
	//**********************************************

	public void GoToStoreButton(){					//To Jump to store
		carSelectCanvas.SetActive (false);
		lockedCanvas.SetActive (false);
		storeCanvas.SetActive (true);
	}

	//Store Stuff until here

	public void ExitStoreButton(){					//Go Back to CarSelectionScene
		storeCanvas.SetActive (false);
		carSelectCanvas.SetActive (true);
		UpdateBars();
		SoomlaStore.StopIabServiceInBg ();
	}

	public void GoToSettings(){					//Go to the settings Canvas of settingsCanvasGameObject
		carSelectCanvas.SetActive (false);
		lockedCanvas.SetActive (false);
		settingsCanvas.SetActive (true);
	}

	public void ExitSettings(){					//Used to exit the settings canvas(return to CarSelectionScene) via the ExitButton
		settingsCanvas.SetActive (false);
		carSelectCanvas.SetActive (true);
		UpdateBars();
	}

	public void GoToLeaderBoardButton(){				//To go to the leader board canvas
		carSelectCanvas.SetActive (false);
		lockedCanvas.SetActive (false);
		leaderBoardCanvas.SetActive (true);
	}

	public void ExitLeaderBoardButton(){				//To exit from leaderboard canvas

		leaderBoardCanvas.SetActive (false);
		carSelectCanvas.SetActive (true);
		UpdateBars();
	}

	public void PlayButton(){					//To Go to the game mode canvas

		if(locked == 1)
		{
			carSelectCanvas.SetActive (false);
			gameModeCanvas.SetActive (true);
		}
	}

	public void ExitGameModeCanvas(){				// To return back to the CarSelectionScene

		gameModeCanvas.SetActive (false);
		carSelectCanvas.SetActive (true);
		UpdateBars ();
	}

	public void PlayMultiplayerButton(){				// to jump to the multiplayer canvas
		gameModeCanvas.SetActive (false);
		multiplayerCanvas.SetActive (true);
	}

	public void ExitMultiplayerCanvas(){					//To return back to the game mode canvas
		multiplayerCanvas.SetActive (false);
		gameModeCanvas.SetActive (true);

	}

	public void PlaySingleplayerButton(){
		LoadLevel (CurrentPlay.selectedMap);		//Goes on to the LevelSelectionScene as LoadLevel does
	}

	public void IgnoreInvitaionButton(){					//To Ignore Invitation

		invitaionCanvas.SetActive (false);

	}























	//SOOMLA stuff*******************************************************************************************
	void OnDestroy(){
		StoreEvents.OnMarketPurchase -= OnMarketPurchaseListener;		//the next CarShowAnim on screen takes the purchases
	}

	public void OnSoolmaStoreInitializedListener (){
		Debug.Log ("SOOLMA store is initialized");
	}

	public void OnMarketPurchaseListener(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra){
		//**************
		int coins = 0;

		// An unknown item id gives 0 coins but still goes through BuyTicket and sets lockAds.
		if (pvi.ItemId == "coins_350k") {
			coins = 350000;
		} else if (pvi.ItemId == "coins_550k") {
			coins = 550000;
		} else if (pvi.ItemId == "coins_1000k") {
			coins = 1000000;
		} else if (pvi.ItemId == "coins_2250k") {
			coins = 2250000;
		} else if (pvi.ItemId == "coins_5000k") {
			coins = 5000000;
		}

		//**********

		BuyTicket(coins);

		// Any completed market purchase sets lockAds, whatever the item.
		GameSave.lockAds = 1;
		PlayerPrefs.SetInt ("lockAds", 1);
	}
	//*******************************************************************************************	
	public void StoreBuyButton(string itemId){
		// Errors are only printed. Gold is never granted here; it arrives through the
		// OnMarketPurchase event.
		try{
			StoreInventory.BuyItem (itemId);
		}
		catch(System.Exception e)
		{
			print(e.Message);
		}
	}
	//************************


}
