// The scenes, built as the Unity editor would hold them: the objects, their components and the fields
// wired, with blank sprites and plain values. Registered in build order.
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Length of one frame in seconds, so 50 frames make a second; Program.Settle passes it to
	/// Host.Frame, and Run steps by it.
	/// </summary>
	public const float frame = 0.02f;

	/// <summary>
	/// These are static, so they outlive scene loads: Prefabs fills them once, and every track and
	/// the car selection scene reads them afterwards.
	/// </summary>
	static GameObject[] carPrefabs, onlineCarPrefabs, carModels;
	static GameObject coinGroupPrefab, soundPrefab;

	public static void Register()
	{
		// Each scene name is paired with the method that builds its objects; TestingTrackScene
		// reuses World01's builder, so it holds the same track.
		Host.AddScene("StartingScene", StartingScene);
		Host.AddScene("World01", World01);
		Host.AddScene("World02", World02);
		Host.AddScene("TestingTrackScene", World01);
		Host.AddScene("CarSelectionScene", CarSelectionScene);
		Host.AddScene("LevelSelectionScene", LevelSelectionScene);
		// LoadingScene holds nothing but its LoadingScene component, so its builder is written
		// inline.
		Host.AddScene("LoadingScene", () => Add<LoadingScene>("LoadingScene"));
		Host.AddScene("MultiplayerLoading", MultiplayerLoadingScene);
		Host.AddScene("World03", World03);
	}

	// Runs frames for that much time.
	public static void Run(float seconds)
	{
		// The half-frame margin absorbs float drift. For 1 second, t runs 0, 0.02, … 0.98, all
		// below 0.99, so exactly 50 frames run; a sum that drifts to just under 1.0 cannot add a
		// 51st. Zero or negative seconds run no frame.
		for (float t = 0; t < seconds - frame / 2; t += frame)
			Host.Frame(frame);
	}

	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		return go;
	}

	/// <summary>
	/// Each component gets a fresh object of its own, so the object's name is the one Program
	/// prints in front of a Text or Slider.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Program prints a Text as "name: text", or just the text when the name is Label, and skips
	/// empty texts; the empty default keeps a label off the screen line until the game writes to
	/// it.
	/// </summary>
	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	// A canvas or panel, with its title shown while it is active.
	static GameObject Canvas(string title, bool active, Transform parent = null)
	{
		GameObject canvas = Make(title, parent);
		Label("Label", canvas.transform, "[" + title + "]");
		canvas.SetActive(active);
		return canvas;
	}

	/// <summary>
	/// StatusBar.UpdatePoints sets the Slider on the same object, so a value sent to the bar is
	/// printed as, for example, "Speed bar: 0.5".
	/// </summary>
	static GameObject Bar(string name, Transform parent)
	{
		GameObject bar = Make(name, parent);
		bar.AddComponent<Slider>();
		bar.AddComponent<StatusBar>();
		return bar;
	}

	/// <summary>
	/// Points run diagonally from (0,0,20) and stand at the scene root, named name plus index. With
	/// spacing 30, the points are at (0,0,20), (30,0,50) and (60,0,80).
	/// </summary>
	static Transform[] Points(string name, int count, float spacing)
	{
		Transform[] points = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = Make(name + i).transform;
			points[i].position = new Vector3(i * spacing, 0, 20 + i * spacing);
		}
		return points;
	}

	/// <summary>
	/// A rising price list in which entry i costs (i+1)*step; Costs(15, 500) gives 500, 1000, …
	/// 7500.
	/// </summary>
	static int[] Costs(int count, int step)
	{
		int[] costs = new int[count];
		for (int i = 0; i < count; i++)
			costs[i] = (i + 1) * step;
		return costs;
	}

	static GameObject Sound(string name)
	{
		GameObject sound = Host.Prefab(name);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<DestroyTimer>().destroyAfter = 1;
		return sound;
	}

	// Car 0 drives its front wheels, car 1 its rear wheels, car 2 all four.
	static GameObject Car(int index, bool online)
	{
		// Offline and online copies get distinct names, for example Car1 and OnlineCar1.
		GameObject car = Host.Prefab((online ? "OnlineCar" : "Car") + index);
		car.AddComponent<Rigidbody>();
		// dynamic lets one block set the fields both engine types share by name; a field that the
		// chosen type lacks fails only at run time, when its line runs.
		dynamic engine = online ? car.AddComponent<OnlineCarEngine>() : car.AddComponent<NewCarEngine>();
		Transform com = Make("com", car.transform).transform;
		// The centre of mass sits 0.3 below the car's origin and is handed to the engine as com.
		com.localPosition = new Vector3(0, -0.3f, 0);
		string[] names = { "FL", "FR", "RL", "RR" };
		WheelCollider[] wheels = new WheelCollider[4];
		WheelScript[] models = new WheelScript[4];
		for (int i = 0; i < 4; i++)
		{
			wheels[i] = Add<WheelCollider>("Wheel" + names[i], car.transform);
			// Wheel order is FL, FR, RL, RR: even indices sit on the left at x -0.8, and indices
			// below 2 sit at the front at z 1.3. For example, i = 3 (RR) lands at (0.8, 0, -1.3).
			wheels[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f);
			wheels[i].isGrounded = true;
			models[i] = Add<WheelScript>("Model" + names[i], wheels[i].transform);
		}
		Add<Collider>("CarCollider", car.transform);
		engine.wheelColFL = wheels[0];
		engine.wheelColFR = wheels[1];
		engine.wheelColRL = wheels[2];
		engine.wheelColRR = wheels[3];
		engine.wheelFL = models[0];
		engine.wheelFR = models[1];
		engine.wheelRL = models[2];
		engine.wheelRR = models[3];
		engine.com = com;
		engine.rearWheelDrive = index == 1;
		engine.allWheelDrive = index == 2;
		// Top speed rises with the index: 3, 4 and 5.
		engine.topSpeed = 3 + index;
		engine.gearRatios = new float[] { 4.2f, 3.4f, 2, 1, 0.8f };
		engine.gearRation = new int[] { 20, 40, 60, 80, 120, 250 };
		engine.engineGo = car.AddComponent<AudioSource>();
		// Every gear gets the same curve, with keys at 0, 3000 and 7000 holding 150, 300 and 100.
		for (int g = 0; g < 5; g++)
		{
			engine.gears[g] = new AnimationCurve();
			engine.gears[g].AddKey(0, 150);
			engine.gears[g].AddKey(3000, 300);
			engine.gears[g].AddKey(7000, 100);
		}
		// Online cars take inverted input and return here, without the shift speeds, brake power,
		// damage, drift, collision, roll-over, anti-roll or downforce parts below.
		engine.inverseInput = online;
		if (online)
			return car;
		engine.shiftSpeeds = new int[] { 20, 40, 60, 80, 120 };
		engine.AbsBrakePower = 3000;
		// Every component that plays a sound is given the one shared sound prefab.
		car.AddComponent<DamageSystem>().crashSound = soundPrefab;
		DriftScoreSystem drift = car.AddComponent<DriftScoreSystem>();
		drift.colRR = wheels[3];
		drift.driftSound = drift.endDriftSound = soundPrefab;
		CollisionEffects effects = car.AddComponent<CollisionEffects>();
		effects.spark = effects.softCrashSound = effects.hardCrashSound = soundPrefab;
		car.AddComponent<RolledOver>().wheels = wheels;
		AntiRollBar antiRoll = car.AddComponent<AntiRollBar>();
		// The anti-roll bar links only the rear pair, RL and RR.
		antiRoll.wheelColL = wheels[2];
		antiRoll.wheelColR = wheels[3];
		DownForceControl downForce = car.AddComponent<DownForceControl>();
		// One transform, the centre of mass, stands for all three downforce points.
		downForce.centarDF = downForce.frontDF = downForce.rearDF = com;
		downForce.welPosFL = wheels[0].transform;
		downForce.welPosFR = wheels[1].transform;
		downForce.welPosRL = wheels[2].transform;
		downForce.welPosRR = wheels[3].transform;
		downForce.centarForcePower = downForce.wheelForcePower = 1;
		return car;
	}

	static void Prefabs()
	{
		// The build runs only on the first call: carPrefabs being non-null marks that every prefab
		// already exists.
		if (carPrefabs != null)
			return;
		// The sound comes first because Car hands it to the crash, drift and collision components.
		soundPrefab = Sound("Sound");
		carPrefabs = new GameObject[3];
		onlineCarPrefabs = new GameObject[3];
		carModels = new GameObject[3];
		// For each index i this makes the offline car, its online twin and the CarModel that
		// CarShowAnim shows.
		for (int i = 0; i < 3; i++)
		{
			carPrefabs[i] = Car(i, false);
			onlineCarPrefabs[i] = Car(i, true);
			carModels[i] = Host.Prefab("CarModel" + i);
		}
		coinGroupPrefab = Host.Prefab("CoinGroup");
		coinGroupPrefab.AddComponent<CoinsGroup>();
		// The group holds three coins, each worth 10, spaced 3 apart along local z: (0,1,0),
		// (0,1,3) and (0,1,6).
		for (int i = 0; i < 3; i++)
		{
			CoinControl coin = Add<CoinControl>("Coin" + i, coinGroupPrefab.transform);
			coin.transform.localPosition = new Vector3(0, 1, i * 3);
			coin.value = 10;
			coin.coinSound = soundPrefab;
			coin.gameObject.AddComponent<CoinAnimation>().rotateSpeed = 90;
			coin.gameObject.AddComponent<Collider>();
		}
	}

	static void Menus()
	{
		Add<GameSave>("GameSave");
		Add<PreGameSetup>("PreGameSetup");
		Add<AdMobManager>("AdMobManager");
	}

	public static void StartingScene()
	{
		Menus();
		Add<LoadingScene>("LoadingScene");
	}

	public static void CarSelectionScene()
	{
		// Prefabs must run first: carModels is null until it does.
		Prefabs();
		Menus();
		CarShowAnim shop = Add<CarShowAnim>("CarShowAnim");
		shop.cars = carModels;
		shop.goldText = Label("Gold", null);
		shop.carSelectCanvas = Canvas("Car selection", true);
		Transform carSelect = shop.carSelectCanvas.transform;
		// The four bars, in this order, are Speed, Handling, Fuel and Health.
		shop.bars = new[] { Bar("Speed", carSelect), Bar("Handling", carSelect), Bar("Fuel", carSelect), Bar("Health", carSelect) };
		shop.lockedCanvas = Canvas("Locked", false);
		shop.unlockPrice = Label("Unlock price", shop.lockedCanvas.transform);
		shop.buyPanel = Canvas("Buy", false);
		shop.buyQuestion = Label("Question", shop.buyPanel.transform);
		shop.youHaveCount = Label("You have", shop.buyPanel.transform);
		shop.costCount = Label("Cost", shop.buyPanel.transform);
		shop.goToStorePanel = Canvas("Go to store", false);
		shop.storeCanvas = Canvas("Store", false);
		shop.leaderBoardCanvas = Canvas("Leaderboards", false);
		shop.gameModeCanvas = Canvas("Game mode", false);
		shop.multiplayerCanvas = Canvas("Multiplayer", false);
		shop.invitaionCanvas = Canvas("Invitation", false);
		shop.settingsCanvas = Canvas("Settings", false);
		// Each upgrade has 15 levels: speed costs 500 to 7500, drift 400 to 6000, fuel 300 to
		// 4500, health 600 to 9000.
		shop.speedCosts = Costs(15, 500);
		shop.driftCosts = Costs(15, 400);
		shop.fuelCosts = Costs(15, 300);
		shop.healthCosts = Costs(15, 600);
		// Car 0 is free; cars 1 and 2 cost 5000 and 20000.
		shop.unlockCosts = new[] { 0, 5000, 20000 };

		GooglePlayManager play = Add<GooglePlayManager>("GooglePlayManager");
		play.loginButton = Label("Login", carSelect, "login");
		// The same invitation canvas is given to both the shop and the Play manager.
		play.invitationCanvas = shop.invitaionCanvas;
		play.invitationSender = Label("Sender", shop.invitaionCanvas.transform);
		play.notLoggedInError = Canvas("Not logged in", false);
		play.listener = Add<RealTimeListener>("RealTimeListener");

		AudioManager audio = Add<AudioManager>("AudioManager");
		audio.musicToggleGroup = Add<ToggleGroup>("Music", shop.settingsCanvas.transform);
		audio.musicToggleOn = Add<Toggle>("Music on", audio.musicToggleGroup.transform);
		audio.music = Add<AudioSource>("Music");
		audio.music.gameObject.AddComponent<MusicUnit>();
		Add<AudioSource>("ClickSound").gameObject.AddComponent<ClickSound>();
	}

	public static void LevelSelectionScene()
	{
		LevelSelectionSystem levels = Add<LevelSelectionSystem>("LevelSelectionSystem");
		levels.currentMapTime = Label("Time", null);
		levels.currentMapCoins = Label("Coins", null);
		levels.currentMapDrifts = Label("Drifts", null);
		levels.currentMapGasTanks = Label("Gas tanks", null);
		levels.currentMapImage = Add<Image>("Track");
		levels.images = new[] { new Sprite(), new Sprite() };
		// Two entries each, so track i shows images[i] and has address i.
		levels.mapAddress = new[] { 0, 1 };
		Add<AdMobManager>("AdMobManager");
	}

	public static void MultiplayerLoadingScene()
	{
		MultiplayerLoading loading = Add<MultiplayerLoading>("MultiplayerLoading");
		loading.joiningCanvas = Canvas("Joining", true);
		loading.failedCanvas = Canvas("Failed", false);
	}

	// What every track holds: the play, pause, help and game over canvases, the fuel slider, the
	// health bar, the touch input and the icons. Returns the play canvas.
	static GameObject Track(out Slider fuel, out GameObject health)
	{
		// Prefabs must run first, because Engine reads the car and coin group prefabs that it
		// builds.
		Prefabs();
		CurrentPlay current = Add<CurrentPlay>("CurrentPlay");
		current.playCanvas = Canvas("Play", true);
		Transform play = current.playCanvas.transform;
		current.scoreText = Label("Drift", play);
		Label("CoinsCount", play, "0");
		fuel = Add<Slider>("Fuel", play);
		fuel.fillRect = Add<Image>("Fill", fuel.transform).transform;
		// Fuel is a plain Slider, while health is a Bar with a StatusBar; both leave through the
		// out parameters for the engine, and they also feed the icon animations.
		health = Bar("Health", play);
		current.pauseCanvas = Canvas("Pause", false);
		current.helpCanvas = Canvas("Help", false);
		current.gameOverCanvas = Canvas("Game over", false);
		Transform over = current.gameOverCanvas.transform;
		current.gameOverMsg = Label("Reason", over);
		current.coinsCollected = Label("Coins", over);
		current.timePlayed = Label("Time", over);
		current.fuelCollected = Label("Gas tanks", over);
		current.totalDrifts = Label("Drifts", over);
		Add<GlobalInput>("GlobalInput");
		GasTankIconAnimation gasIcon = Add<GasTankIconAnimation>("GasTankIcon", play);
		gasIcon.gasTankAnimator = gasIcon.gameObject.AddComponent<Animator>();
		gasIcon.fuelBar = fuel;
		HealthIconAnimation healthIcon = Add<HealthIconAnimation>("HealthIcon", play);
		healthIcon.healthIconAnimator = healthIcon.gameObject.AddComponent<Animator>();
		healthIcon.healthBar = health;
		return current.playCanvas;
	}

	// The chase camera (CameraTargets with CarCamera and AutoCam) and the small camera that looks at
	// the car; returns them, the chase camera first.
	static GameObject[] Cameras()
	{
		GameObject big = Make("Camera");
		big.AddComponent<CameraTargets>();
		// AutoCam starts disabled, so CarCamera with these settings places the view once its car
		// is set. With the car at the origin facing +z, the camera goes to (0,2,-6) and looks at
		// the car.
		big.AddComponent<AutoCam>().enabled = false;
		CameraSettings settings = big.AddComponent<CameraSettings>();
		settings.distance = 6;
		settings.height = 2;
		big.AddComponent<CarCamera>();
		GameObject small = Make("SmallCamera");
		small.AddComponent<LootAtCamera>();
		// The small camera starts inactive.
		small.SetActive(false);
		return new[] { big, small };
	}

	static GameEngine Engine(Slider fuel, GameObject health, GameObject[] cameras)
	{
		GameEngine engine = Add<GameEngine>("GameEngine");
		engine.transform.position = new Vector3(0, 0.5f, -10);
		// The cameras arrive in the order Cameras returns them: index 0 is the big one, index 1
		// the small one.
		engine.cars = carPrefabs;
		engine.feulBar = fuel;
		engine.healthBar = health;
		engine.bigCam = cameras[0];
		engine.smallCam = cameras[1];
		CoinSystem coins = Add<CoinSystem>("Coins");
		// Three coin group spots, 30 apart: (0,0,20), (30,0,50) and (60,0,80).
		coins.groupPoints = Points("CoinPoint", 3, 30);
		coins.coinGroup = coinGroupPrefab;
		return engine;
	}

	public static void World01()
	{
		// The play canvas that Track returns is not needed here; only the bars go on to the
		// engine.
		Track(out Slider fuel, out GameObject health);
		Engine(fuel, health, Cameras());
	}

	// The car stands in the scene with its speed readout, and its cameras have it as their target.
	public static void World02()
	{
		Transform play = Track(out Slider fuel, out GameObject health).transform;
		// The car is a copy of offline car 0 at (0,0,5), so it carries the NewCarEngine and
		// DamageSystem that Car added for wiring.
		GameObject car = (GameObject)Object.Instantiate(carPrefabs[0], new Vector3(0, 0, 5), Quaternion.identity);
		CarGui gui = car.AddComponent<CarGui>();
		gui.speedMeter = Label("Speed", play);
		gui.gearMeter = Label("Gear", play);
		car.GetComponent<NewCarEngine>().fuelBar = fuel;
		car.GetComponent<DamageSystem>().healthBar = health;
		LookAt look = Add<LookAt>("Camera");
		look.target = car.transform;
		CameraControl_3 follow = Add<CameraControl_3>("FollowCamera");
		follow.target = car.transform;
		follow.yOffset = 3;
		follow.gameObject.SetActive(false);
		// In this scene LookAt serves as the big camera and the inactive follow camera as the
		// small one, replacing the cameras from Cameras().
		Engine(fuel, health, new[] { look.gameObject, follow.gameObject });
	}

	public static void World03()
	{
		GameObject playCanvas = Track(out Slider fuel, out GameObject health);
		GameObject[] cameras = Cameras();
		// No GameEngine is made here; GoogleRealTime takes its place, with both the offline and
		// the online car prefabs.
		GoogleRealTime match = Add<GoogleRealTime>("GoogleRealTime");
		match.connectionStatus = Label("Status", playCanvas.transform);
		match.playersNamesText = Label("Players", playCanvas.transform);
		match.roomLoading = Label("Room", playCanvas.transform);
		match.onlinePlayersCount = Label("Online", playCanvas.transform);
		match.recievedData = Label("Received", playCanvas.transform);
		match.timerText = Label("Timer", playCanvas.transform);
		match.cars = carPrefabs;
		match.onlineCars = onlineCarPrefabs;
		// Four respawn points, 5 apart, run from (0,0,20) to (15,0,35).
		match.respawnPoints = Points("Respawn", 4, 5);
		match.feulBar = fuel;
		match.healthBar = health;
		match.bigCam = cameras[0];
		match.smallCam = cameras[1];
		match.playerCanvas = Canvas("Players", true);
		match.m_playerNamesTextArr = new Text[4];
		match.m_playerScoresTextArr = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			match.m_playerNamesTextArr[i] = Label("Name" + i, match.playerCanvas.transform);
			match.m_playerScoresTextArr[i] = Label("Score" + i, match.playerCanvas.transform);
		}
		match.gameOverCanvas = Canvas("Match over", false);
		match.gameOverMsg = Label("Result", match.gameOverCanvas.transform);
		match.winnerName = Label("Winner", match.gameOverCanvas.transform);
		DriftConeTrigger cone = Add<DriftConeTrigger>("DriftCone");
		// DriftConeTrigger moves the cone among these four points, never picking the same one
		// twice in a row.
		cone.conePoints = Points("ConePoint", 4, 10);
		// Both the cone and each tank are given the match's GameObject, where they look up
		// GoogleRealTime.
		cone.multiplayerEngine = match.gameObject;
		match.m_driftCone = cone.gameObject;
		match.m_gasTanks = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			OnlineFuelTank tank = Add<OnlineFuelTank>("GasTank" + i);
			// Each tank has its own three points, 15 apart; for tank 2 they are named GasPoint2-0,
			// GasPoint2-1 and GasPoint2-2.
			tank.gasPoints = Points("GasPoint" + i + "-", 3, 15);
			tank.multiplayerEngine = match.gameObject;
			// The id equals the tank's index in m_gasTanks, 0 to 3.
			tank.id = i;
			match.m_gasTanks[i] = tank.gameObject;
		}
	}
}
