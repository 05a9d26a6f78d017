/*
 * Covers driving and what surrounds it on the tracks: the car CurrentPlay spawns, NewCarEngine's
 * fuel, gears, steering and torque split, the brakes, drift scoring, coins, damage, game over,
 * pause, roll-over help and the cameras. It also builds a few components into an empty scene with
 * Scenes.Make and Scenes.Add. Drive is the usual start, and Speed sets a speed and runs one frame
 * so the engine reacts to it. Wheel arrays are always compared in the order FL, FR, RL, RR, as
 * Wheels builds them.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Action = CrossPlatformInput.ButtonAction;

public class TrackTests : GameTest
{
	/// <summary>
	/// Start leaves the player in car selection. The car must be chosen before World01 loads,
	/// because the spawned car, Car1(Clone) for car 1, is picked at load.
	/// </summary>
	static NewCarEngine Drive(int car)
	{
		Game.Start();
		CurrentPlay.selectedCar = car;
		Game.Load("World01");
		return CurrentPlay.currentCarTransform.GetComponent<NewCarEngine>();
	}

	static float[] Torques(NewCarEngine e) { return Wheels(e).Select(w => w.motorTorque).ToArray(); }

	static float[] Brakes(NewCarEngine e) { return Wheels(e).Select(w => w.brakeTorque).ToArray(); }

	static WheelCollider[] Wheels(NewCarEngine e) { return new[] { e.wheelColFL, e.wheelColFR, e.wheelColRL, e.wheelColRR }; }

	/// <summary>
	/// Rounds to two decimals so that trigonometric results like 0.9999 compare equal to 1.
	/// </summary>
	static float Round(float v) { return (float)System.Math.Round(v, 2); }

	/// <summary>
	/// Counts live crash-sound clones only, by their clone name.
	/// </summary>
	static int Sounds() { return Object.FindObjectsOfType<AudioSource>().Count(a => a.name == "Sound(Clone)"); }

	static void Speed(NewCarEngine e, float kmh)
	{
		// Divides by 3.6 to turn km/h into m/s along z, so 36 km/h becomes 10 m/s.
		e.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, kmh / 3.6f);
		Host.Frame(Scenes.frame);
	}

	[Fact]
	public void TheSelectedCarStandsAtTheSpawnPointWiredToTheScene()
	{
		NewCarEngine car = Drive(1);
		GameEngine engine = Game.Find<GameEngine>();
		Assert.Equal("Car1(Clone)", car.name);
		// The spawned car stands at the GameEngine's position and takes the scene's fuel and
		// health bars.
		Assert.Equal(engine.transform.position, car.transform.position);
		Assert.Same(engine.feulBar, car.fuelBar);
		Assert.Same(engine.healthBar, car.GetComponent<DamageSystem>().healthBar);
		engine.ChangeCameraButton();
		Assert.True(engine.smallCam.activeSelf && !engine.bigCam.activeSelf);

		Game.Load("World02");
		// World02 holds a single NewCarEngine of its own. The destroyed World01 car leaves
		// currentCarTransform comparing equal to null.
		Assert.Single(Object.FindObjectsOfType<NewCarEngine>());
		Assert.True(CurrentPlay.currentCarTransform == null);
	}

	[Fact]
	public void ThrottleBurnsFuelTwiceAsFastAndDrivesTheFrontWheels()
	{
		NewCarEngine car = Drive(0);
		float full = car.fuel;
		Scenes.Run(1);
		// Idling burns 0.005 in one second. The next second, with the throttle down, burns 0.01,
		// so the total reaches 0.015.
		Assert.Equal(0.005f, full - car.fuel, 4);
		Game.Find<GlobalInput>().touchInputGo();
		Game.Find<GlobalInput>().touchInputRight();
		car.wheelColFL.rpm = 60;
		Scenes.Run(1);
		Assert.Equal(0.015f, full - car.fuel, 4);
		Assert.Equal(car.fuel, car.fuelBar.value);
		Assert.True(car.drivenGear > 0);
		Assert.Equal(new[] { car.drivenGear / 2, car.drivenGear / 2, 0, 0 }, Torques(car));
		// Full right steering near standstill turns the front colliders to 41 degrees, the same
		// angle as the 10 km/h row of the gear table. The wheel model copies the collider's rpm
		// and spins.
		Assert.Equal(41, car.wheelColFL.transform.localRotation.eulerAngles.y, 0);
		Assert.Equal(60, car.wheelFL.rpm);
		Assert.NotEqual(Quaternion.identity, car.wheelFL.transform.localRotation);
	}

	[Fact]
	public void GearReadoutAndTurnAngleFollowSpeed()
	{
		NewCarEngine car = Drive(0);
		// Each row is a speed in km/h, the gear index, the readout that CarState shows (gear + 1)
		// and the turn angle. The gear stays at 4 from 100 km/h up.
		foreach ((float kmh, int gear, int readout, float angle) in new[] { (10f, 0, 1, 41f), (30f, 1, 2, 36f), (50f, 2, 3, 26f), (70f, 3, 4, 21f), (100f, 4, 5, 16f), (150f, 4, 5, 16f) })
		{
			Speed(car, kmh);
			Assert.Equal((gear, readout, angle), (car.currentGear, CarState.speed, car.turnAngle));
		}
	}

	[Fact]
	public void BrakeInputBrakesAbove20KmhAndReversesBelow()
	{
		NewCarEngine car = Drive(0);
		// Stop is held before Speed runs its frame. At 30 km/h it brakes all four wheels with
		// 3000; at 10 km/h it releases them and gives negative torque, which reverses.
		Game.Find<GlobalInput>().touchInputStop();
		Speed(car, 30);
		Assert.Equal(new float[] { 3000, 3000, 3000, 3000 }, Brakes(car));
		Speed(car, 10);
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Brakes(car));
		Assert.True(car.wheelColFL.motorTorque < 0);
		Game.Find<GlobalInput>().touchInputHandBrake();
		Host.Frame(Scenes.frame);
		// The hand brake puts 30000 on the rear wheels only.
		Assert.Equal(new float[] { 0, 0, 30000, 30000 }, Brakes(car));
	}

	[Fact]
	public void EachDriveTypeSendsTorqueToItsWheels()
	{
		NewCarEngine car = Drive(1);
		GlobalInput.go = 1;
		Host.Frame(Scenes.frame);
		// Car 1 sends half of drivenGear to each rear wheel. Car 2 sends a quarter to each of the
		// four.
		Assert.Equal(new[] { 0, 0, car.drivenGear / 2, car.drivenGear / 2 }, Torques(car));
		car = Drive(2);
		GlobalInput.go = 1;
		Host.Frame(Scenes.frame);
		Assert.Equal(Enumerable.Repeat(car.drivenGear / 4, 4), Torques(car));
	}

	[Fact]
	public void ALowTankTurnsTheBarRedAndAnEmptyOneEndsTheGame()
	{
		NewCarEngine car = Drive(0);
		Image fill = car.fuelBar.fillRect.GetComponent<Image>();
		Assert.Equal(Color.green, fill.color);
		// A tank at 0.05 turns the bar red, and an empty one ends the game with "out of gas".
		car.fuel = 0.05f;
		Host.Frame(Scenes.frame);
		Assert.Equal(Color.red, fill.color);
		car.fuel = 0;
		Host.Frame(Scenes.frame);
		Assert.Equal("out of gas", CurrentPlay.x_gameOverMsg.text);
		Assert.True(CurrentPlay.x_gameOverCanvas.activeSelf);
	}

	[Fact]
	public void SpeedReadoutShowsKmhAndTheGear()
	{
		Game.Start("LevelSelectionScene");
		LevelSelectionSystem levels = Game.Find<LevelSelectionSystem>();
		levels.NextMapButton();
		levels.PlayButton();
		Program.Settle();
		CarGui gui = Game.Find<CarGui>();
		// 10 m/s is 36 km/h, shown with two spaces before the unit. By the gear table, that speed
		// is gear index 1, shown as "2".
		gui.rigidbody.velocity = new Vector3(10, 0, 0);
		Host.Frame(Scenes.frame);
		Assert.Equal(("36  Km/h", "2"), (gui.speedMeter.text, gui.gearMeter.text));
	}

	[Fact]
	public void ASlippingWheelCountsADriftAndAddsItTwoSecondsAfterUnlessAnotherStarts()
	{
		NewCarEngine car = Drive(0);
		DriftScoreSystem drift = car.GetComponent<DriftScoreSystem>();
		// The rear right wheel is set sliding sideways. One second of this scores between 40 and
		// 60, and the score is shown as it grows.
		car.wheelColRR.groundHit = new WheelHit { sidewaysSlip = -20 };
		Scenes.Run(1);
		int score = drift.score;
		Assert.InRange(score, 40, 60);
		Assert.Equal("Drift\n+" + score, CurrentPlay.x_scoreText.text);
		car.wheelColRR.groundHit = new WheelHit();
		// The drift is banked between 1.9 and 2.1 seconds after the slip ends. It is added to both
		// the drifts and the coins, and the score text is cleared.
		Scenes.Run(1.9f);
		Assert.Equal(0, CurrentPlay.drift);
		Scenes.Run(0.2f);
		Assert.Equal((score, score, ""), (CurrentPlay.drift, CurrentPlay.coins, CurrentPlay.x_scoreText.text));
		Assert.Equal(score.ToString(), GameObject.Find("CoinsCount").GetComponent<Text>().text);

		car.wheelColRR.groundHit = new WheelHit { sidewaysSlip = -20 };
		// A single frame without slip between two slips does not bank anything, so 0.9 s and 2.5 s
		// of slipping count as one drift. About 3.4 s of slip then adds 160 to 190.
		Scenes.Run(0.9f);
		car.wheelColRR.groundHit = new WheelHit();
		Host.Frame(Scenes.frame);
		car.wheelColRR.groundHit = new WheelHit { sidewaysSlip = -20 };
		Scenes.Run(2.5f);
		Assert.Equal((score, "Drift\n+" + drift.score), (CurrentPlay.drift, CurrentPlay.x_scoreText.text));
		car.wheelColRR.groundHit = new WheelHit();
		Scenes.Run(2.1f);
		Assert.InRange(CurrentPlay.drift - score, 160, 190);
	}

	[Fact]
	public void ACoinAddsItsValueAndTheLastOfAGroupBringsANewGroupTenSecondsLater()
	{
		Game.Start("World01");
		// The coin groups are counted only after one frame has run.
		Host.Frame(Scenes.frame);
		CoinSystem system = Game.Find<CoinSystem>();
		Assert.Equal(3, system.transform.childCount);
		CoinsGroup group = system.transform.Cast<Transform>().First().GetComponent<CoinsGroup>();
		Assert.Equal(system.groupPoints[0].position, group.transform.position);
		// A coin is worth 10, adds its value to the coins count and hides itself.
		group.coins[0].SendMessage("OnTriggerEnter", Game.Hull());
		Assert.Equal((10, "10"), (CurrentPlay.coins, GameObject.Find("CoinsCount").GetComponent<Text>().text));
		Assert.False(group.coins[0].activeSelf);
		group.coins[1].SendMessage("OnTriggerEnter", Game.Hull());
		// Ten seconds after the second of three coins is taken, the group is still there, so only
		// the last coin starts the replacement.
		Scenes.Run(10.1f);
		Assert.True(group != null);
		group.coins[2].SendMessage("OnTriggerEnter", Game.Hull());
		Scenes.Run(9.9f);
		Assert.True(group != null);
		// The group goes between 9.9 and 10.1 seconds after its last coin. A new group with all
		// coins active appears at the same point, as the last child, so the count stays at 3.
		Scenes.Run(0.2f);
		Assert.True(group == null);
		Assert.Equal(3, system.transform.childCount);
		Transform fresh = system.transform.Cast<Transform>().Last();
		Assert.Equal(system.groupPoints[0].position, fresh.position);
		Assert.All(fresh.Cast<Transform>(), c => Assert.True(c.gameObject.activeSelf));
	}

	[Fact]
	public void AHardHitCostsHealthOnceInThreeSecondsAndEndsTheGameBelowZero()
	{
		NewCarEngine car = Drive(0);
		// The impact force is 50 and the speed 25, a hard hit on the hull.
		Collision hit = new Collision { contacts = new[] { new ContactPoint { thisCollider = Game.Hull() } }, impactForceSum = new Vector3(0, 0, 50), relativeVelocity = new Vector3(0, 0, 25) };
		StatusBar bar = car.GetComponent<DamageSystem>().healthBar.GetComponent<StatusBar>();
		// Both crash tests wait 3.1 seconds first, so the three-second gap between damaging hits
		// has already passed before the first hit.
		Scenes.Run(3.1f);
		car.SendMessage("OnCollisionEnter", hit);
		Assert.Equal(3, Sounds());
		// A second hit within three seconds costs nothing, so health goes 2 to 1 only once, and
		// the health icon animator follows it.
		car.SendMessage("OnCollisionEnter", hit);
		Host.Frame(Scenes.frame);
		Assert.Equal(1, bar.healthValue);
		Assert.Equal(1, Game.Find<HealthIconAnimation>().healthIconAnimator.GetFloat("HealthValue"));
		Scenes.Run(3.1f);
		car.SendMessage("OnCollisionEnter", hit);
		Scenes.Run(3.1f);
		Assert.Equal(0, bar.healthValue);
		// With health at 0, one more hit ends the game with the destroyed message.
		car.SendMessage("OnCollisionEnter", hit);
		Assert.Equal("car destoroyed", CurrentPlay.x_gameOverMsg.text);
	}

	[Fact]
	public void CrashSoundsAndSparksGoBySpeedAndOnlyForTheHull()
	{
		NewCarEngine car = Drive(0);
		ContactPoint hull = new ContactPoint { thisCollider = Game.Hull(), point = new Vector3(1, 2, 3) };
		Scenes.Run(3.1f);
		// A soft hit, with force 5 and speed 10, plays one sound but costs no health.
		car.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { hull }, impactForceSum = new Vector3(0, 5, 0), relativeVelocity = new Vector3(10, 0, 0) });
		Assert.Equal((1, 2f), (Sounds(), car.GetComponent<DamageSystem>().healthBar.GetComponent<StatusBar>().healthValue));
		car.SendMessage("OnCollisionStay", new Collision { contacts = new[] { hull }, relativeVelocity = new Vector3(10, 0, 0) });
		// A scraping contact puts an audio source at the contact point.
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.transform.position.Equals(hull.point));
		ContactPoint wheel = new ContactPoint { thisCollider = car.wheelColFL };
		// This hit is as hard as the damaging one but touches a wheel collider, not the hull.
		car.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { wheel }, impactForceSum = new Vector3(0, 50, 0), relativeVelocity = new Vector3(30, 0, 0) });
		Assert.Equal(2, Sounds());
		// The sounds are gone within 1.1 seconds.
		Scenes.Run(1.1f);
		Assert.Equal(0, Sounds());
	}

	[Fact]
	public void GameOverShowsAndSavesTheRunOnce()
	{
		Game.Reset();
		PlayerPrefs.SetInt("gold", 100);
		Game.Load("StartingScene");
		Game.Load("World01");
		// Banked drift counts as coins too, so 30 + 250 = 280 are collected. Gold goes from 100 to
		// 380 and is saved with the run's stats under map 0's keys.
		CurrentPlay.AddCoins(30);
		CurrentPlay.Drift(250);
		CurrentPlay.gasTanks = 2;
		Scenes.Run(2);
		CurrentPlay.GameOver(1);
		Assert.Equal(new[] { "out of gas", "280", "00:00:02", "2", "250" }, new[] { CurrentPlay.x_gameOverMsg, CurrentPlay.x_coinsCollected, CurrentPlay.x_timePlayed, CurrentPlay.x_fuelCollected, CurrentPlay.x_totalDrifts }.Select(t => t.text));
		Assert.True(CurrentPlay.x_gameOverCanvas.activeSelf && !CurrentPlay.x_playCanvas.activeSelf);
		Assert.Equal(new[] { 380, 280, 250, 2 }, new[] { "gold", "coins0", "drifts0", "gasTanks0" }.Select(PlayerPrefs.GetInt));
		Assert.InRange(PlayerPrefs.GetFloat("times0"), 2, 2.2f);
		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		Assert.Equal((250, 380), (games.scores["LEADERBOARD_BEST_DRIFT_SCORE_ID"], games.scores["LEADERBOARD_BEST_RICH_ID"]));
		// Progress is recorded for each achievement id listed and compared as doubles. An
		// interstitial ad is shown as well.
		Assert.Equal(new double[] { 2, 2, 2, 100 }, new[] { "ACHIEVEMENT_ID_COLLECTABLES", "ACHIEVEMENT_ID_READY_TO_LEAVE", "ACHIEVEMENT_ID_TUNER", "ACHIEVEMENT_ID_GAMEMASTER" }.Select(id => games.progress[id]));
		Assert.True(AdMobManager.interstitialAd.shown);

		// A second game over changes neither the message nor the saved gold, so a run is saved
		// only once.
		CurrentPlay.GameOver(2);
		Assert.Equal(("out of gas", 380), (CurrentPlay.x_gameOverMsg.text, PlayerPrefs.GetInt("gold")));
	}

	[Fact]
	public void GameOverOnTheTestingTrackSavesNothing()
	{
		Game.Reset();
		PlayerPrefs.SetInt("gold", 100);
		Game.Load("StartingScene");
		CurrentPlay.selectedMap = 2;
		Game.Load("TestingTrackScene");
		CurrentPlay.AddCoins(30);
		CurrentPlay.GameOver(1);
		// On the testing track, coins are shown but nothing is saved and no score is reported.
		Assert.Equal(("30", 100, 0), (CurrentPlay.x_coinsCollected.text, PlayerPrefs.GetInt("gold"), PlayerPrefs.GetInt("coins2")));
		Assert.False(PlayGamesPlatform.Instance.scores.ContainsKey("LEADERBOARD_BEST_DRIFT_SCORE_ID"));
	}

	[Fact]
	public void PauseStopsTimeAndHomeGoesBack()
	{
		NewCarEngine car = Drive(0);
		CurrentPlay play = Game.Find<CurrentPlay>();
		play.PauseCanvasButton();
		float fuel = car.fuel;
		Scenes.Run(1);
		// Pause sets the time scale to 0, so a second passes with no fuel burned.
		Assert.Equal((0f, fuel), (Time.timeScale, car.fuel));
		Assert.True(play.pauseCanvas.activeSelf && !play.playCanvas.activeSelf);
		play.ContinueButton();
		Assert.True(Time.timeScale == 1 && play.playCanvas.activeSelf && !play.pauseCanvas.activeSelf);
		// The online pause shows the pause canvas but keeps time running.
		play.OnlinePauseCanvasButton();
		Assert.True(Time.timeScale == 1 && play.pauseCanvas.activeSelf);
		play.PauseCanvasButton();
		play.HomeButton();
		Program.Settle();
		// Home puts the time scale back to 1 before car selection loads.
		Assert.Equal((1f, "CarSelectionScene"), (Time.timeScale, Application.loadedLevelName));
	}

	[Fact]
	public void FiveSecondsWithNoWheelDownShowsHelpWhichSetsTheCarUpright()
	{
		NewCarEngine car = Drive(0);
		// With no wheel touching the ground, help appears between 4.9 and 5.1 seconds.
		foreach (WheelCollider wheel in car.GetComponent<RolledOver>().wheels)
			wheel.isGrounded = false;
		Scenes.Run(4.9f);
		Assert.False(CurrentPlay.x_helpCanvas.activeSelf);
		Scenes.Run(0.2f);
		Assert.True(CurrentPlay.x_helpCanvas.activeSelf);
		// Upside down and heading along +x, the car is righted and keeps that heading.
		car.transform.rotation = Quaternion.Euler(0, 90, 180);
		Game.Find<CurrentPlay>().HelpRolledOver();
		Assert.Equal((1f, 1f), (Round(car.transform.up.y), Round(car.transform.forward.x)));
		Assert.False(CurrentPlay.x_helpCanvas.activeSelf);

		Scenes.Run(5.1f);
		// Pitched over by 180 degrees with a yaw of 90, the car faces -x, and after righting it
		// still faces -x.
		car.transform.rotation = Quaternion.Euler(180, 90, 0);
		car.GetComponent<RolledOver>().HelpRolledOver();
		Assert.Equal((1f, -1f), (Round(car.transform.up.y), Round(car.transform.forward.x)));
		Assert.False(CurrentPlay.x_helpCanvas.activeSelf);
	}

	[Fact]
	public void TheChaseCameraSitsBehindTheCarAndTheSmallOneLooksAhead()
	{
		NewCarEngine car = Drive(0);
		Host.Frame(Scenes.frame);
		Transform chase = Game.Find<CarCamera>().transform;
		Assert.True(chase.GetComponent<AutoCam>().enabled);
		Assert.Equal((0f, 2.5f, -16f), (chase.position.x, chase.position.y, chase.position.z));
		// A dot product of 1 means the camera points straight at the car, from (0, 2.5, -16).
		Assert.Equal(1, Vector3.Dot(chase.forward, (car.transform.position - chase.position).normalized), 4);

		Game.Find<GameEngine>().ChangeCameraButton();
		Host.Frame(Scenes.frame);
		Transform small = Game.Find<LootAtCamera>().transform;
		// The small camera aims at a point 2 units ahead of the car along z.
		Vector3 ahead = car.transform.position + new Vector3(0, 0, 2);
		Assert.Equal(1, Vector3.Dot(small.forward, (ahead - small.position).normalized), 4);
	}

	[Fact]
	public void CameraControl2StaysOverTheCar()
	{
		Game.Reset();
		CurrentPlay.currentCarTransform = Scenes.Make("Car").transform;
		CurrentPlay.currentCarTransform.position = new Vector3(5, 0, 7);
		CameraControl_2 camera = Scenes.Add<CameraControl_2>("Camera");
		Scenes.Run(0.1f);
		// After a tenth of a second, the camera sits 1 unit above the car.
		Assert.Equal(new Vector3(5, 1, 7), camera.transform.position);
	}

	[Fact]
	public void TheSceneCarsCamerasFaceItAndCircleBehindIt()
	{
		Game.Start("World02");
		LookAt look = Game.Find<LookAt>();
		Transform car = look.target;
		Host.Frame(Scenes.frame);
		Assert.Equal(1, Vector3.Dot(look.transform.forward, (car.position - look.transform.position).normalized), 4);

		Game.Find<GameEngine>().ChangeCameraButton();
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 15);
		Scenes.Run(10);
		Transform follow = Game.Find<CameraControl_3>().transform;
		// After ten seconds, the follow camera settles at x = 0, y = 3 and z = -15 (after
		// rounding) and faces the car.
		Assert.Equal((0f, 3f, -15f), (follow.position.x, follow.position.y, Round(follow.position.z)));
		Assert.Equal(1, Vector3.Dot(follow.forward, (car.position - follow.position).normalized), 4);
	}

	[Fact]
	public void PhysicsAidsAddTheForcesOfTheirFormulas()
	{
		Game.Reset();
		GameObject car = Scenes.Make("Car");
		Rigidbody body = car.AddComponent<Rigidbody>();
		AntiRollBar bar = car.AddComponent<AntiRollBar>();
		bar.wheelColL = Scenes.Add<WheelCollider>("L", car.transform);
		bar.wheelColR = Scenes.Add<WheelCollider>("R", car.transform);
		bar.wheelColL.transform.localPosition = new Vector3(-0.8f, 0, 0);
		bar.wheelColR.transform.localPosition = new Vector3(0.8f, 0, 0);
		bar.wheelColL.isGrounded = bar.wheelColR.isGrounded = true;
		// The wheels sit at x = ±0.8, and their contacts are at different heights.
		bar.wheelColL.groundHit = new WheelHit { point = new Vector3(-0.8f, -0.59f, 0) };
		bar.wheelColR.groundHit = new WheelHit { point = new Vector3(0.8f, -0.71f, 0) };
		Host.Frame(Scenes.frame);
		// With both wheels down, the forces cancel in y and leave a roll torque of -3200. Lifting
		// the right wheel leaves a net upward force of 3500.
		Assert.Equal((0f, -3200f), (Round(body.force.y), Round(body.torque.z)));
		bar.wheelColR.isGrounded = false;
		Host.Frame(Scenes.frame);
		Assert.Equal(3500, Round(body.force.y));

		bar.enabled = false;
		// The anti-roll bar is disabled and the accumulated force cleared, so only the down-force
		// components are measured.
		body.force = Vector3.zero;
		DownForce down = car.AddComponent<DownForce>();
		down.force = 100;
		down.forcePosition = car.transform;
		DownForceControl control = car.AddComponent<DownForceControl>();
		control.centarDF = control.frontDF = control.rearDF = control.welPosFL = control.welPosFR = control.welPosRL = control.welPosRR = car.transform;
		(control.centarForcePower, control.frontForcePower, control.rearForcePower, control.wheelForcePower) = (1, 2, 3, 4);
		Host.Frame(Scenes.frame);
		// With every force point on the car, the expected sum is -100 - 3000 - 8000 = -11100.
		Assert.Equal(-100 - 500 * (1 + 2 + 3) - 500 * 4 * 4, body.force.y);
	}

	[Fact]
	public void KeyboardCarCapsTorqueAndSpeedByGearAndLetsTheRearSlide()
	{
		Game.Reset();
		GameObject car = Scenes.Make("Car");
		car.AddComponent<Rigidbody>();
		CarEngine engine = car.AddComponent<CarEngine>();
		engine.engineGoSound = car.AddComponent<AudioSource>();
		WheelCollider[] w = new[] { "FL", "FR", "RL", "RR" }.Select(n => Scenes.Add<WheelCollider>(n, car.transform)).ToArray();
		(engine.wheelColFL, engine.wheelColFR, engine.wheelColRL, engine.wheelColRR) = (w[0], w[1], w[2], w[3]);
		engine.wheelFL = engine.wheelFR = engine.wheelRL = engine.wheelRR = Scenes.Add<WheelScript>("Model");
		(engine.speed, engine.turnSpeed, engine.currentGear) = (10, 30, 1);
		Host.SetAxis("Vertical", 1);
		Host.SetAxis("Horizontal", 1);
		Host.SetKey(KeyCode.Space, true);
		Host.Frame(Scenes.frame);
		// In gear 1, with speed 10, the throttle puts 20 on each front wheel and nothing on the
		// rears.
		Assert.Equal((20f, 20f, 0f), (engine.wheelColFL.motorTorque, engine.wheelColFR.motorTorque, engine.wheelColRL.motorTorque));
		// Space holds the rear right wheel with 5000 and drops its sideways stiffness to 0.01, so
		// the rear slides.
		Assert.Equal((5000f, 0.01f), (engine.wheelColRR.brakeTorque, engine.wheelColRR.sidewaysFriction.stiffness));
		Vector3 steer = engine.wheelColFL.transform.localRotation.eulerAngles;
		// Full steering turns the front wheel to a yaw of 30 with a tilt of 5.
		Assert.Equal((30f, 5f), (Round(steer.y), Round(steer.z)));
		Host.SetKey(KeyCode.Space, false);
		engine.currentGear = 3;
		Host.Frame(Scenes.frame);
		// In gear 3 each front wheel gets 15. Releasing space clears the brake and gives the
		// sideways stiffness back as 1.
		Assert.Equal((15f, 0f, 1f), (engine.wheelColFL.motorTorque, engine.wheelColRR.brakeTorque, engine.wheelColRR.sidewaysFriction.stiffness));
		engine.rigidbody.velocity = new Vector3(10, 0, 0);
		engine.currentGear = 1;
		Host.Frame(Scenes.frame);
		// At 10 m/s, gear 1 gives no torque, while gear 3 still gives 15, so each gear has a speed
		// limit.
		Assert.Equal((0f, 0f), (engine.wheelColFL.motorTorque, engine.wheelColFR.motorTorque));
		engine.currentGear = 3;
		Host.Frame(Scenes.frame);
		Assert.Equal(15f, engine.wheelColFL.motorTorque);
	}

	[Fact]
	public void ShareButtonPostsTheDriftsAndCoins()
	{
		Game.Start("World01");
		CurrentPlay.AddCoins(7);
		CurrentPlay.drift = 5;
		Game.Find<GameEngine>().FacebookShareButton();
		// The post text is expected as the fifth argument of the last post. Drifts are set
		// directly, and coins come through AddCoins.
		Assert.Equal("Check my latest score !!!\nDrifts: 5 Coins: 7", FB.lastPost[4]);
	}

	[Fact]
	public void MobileInputReadsTheVirtualAxesButtonsAndMouse()
	{
		// MobileInput is built without a scene. An axis that was never registered reads 0.
		MobileInput input = new MobileInput();
		CrossPlatformInput.VirtualAxis axis = new CrossPlatformInput.VirtualAxis("Horizontal");
		CrossPlatformInput.VirtualButton jump = new CrossPlatformInput.VirtualButton("Jump");
		input.RegisterVirtualAxis(axis);
		input.RegisterVirtualButton(jump);
		axis.Update(0.5f);
		jump.Pressed();
		input.SetVirtualMousePosition(new Vector3(3, 4, 0));
		Assert.Equal((0.5f, 0f), (input.GetAxis("Horizontal", false), input.GetAxis("Vertical", false)));
		Assert.True(input.GetButton("Jump", Action.GetButton) && input.GetButton("Jump", Action.GetButtonDown));
		jump.Released();
		// A button reads as pressed, and as pressed this frame, until it is released; after that
		// it reads as released this frame. An unknown button name and an undefined action value
		// both throw.
		Assert.True(input.GetButton("Jump", Action.GetButtonUp) && !input.GetButton("Jump", Action.GetButton));
		Assert.Equal(new Vector3(3, 4, 0), input.MousePosition());
		Assert.ThrowsAny<System.Exception>(() => input.GetButton("Fire", Action.GetButton));
		Assert.ThrowsAny<System.Exception>(() => input.GetButton("Jump", (Action)7));
	}

	[Fact]
	public void EffectsRunOutDetachBobAndTurn()
	{
		Game.Reset();
		DestroyTimer timer = Scenes.Add<DestroyTimer>("Timer");
		DetachTimer detach = Scenes.Add<DetachTimer>("Detach", Scenes.Make("Parent").transform);
		detach.seconds = 1;
		MoveUpDown bob = Scenes.Add<MoveUpDown>("Bob");
		(bob.speed, bob.top, bob.buttom) = (1, 0.5f, -0.5f);
		Rotate rotate = Scenes.Add<Rotate>("Rotate");
		rotate.rotateStep = 90;
		CoinAnimation coin = Scenes.Add<CoinAnimation>("Coin");
		coin.rotateSpeed = 45;
		// At 0.9 seconds the timers have not fired. Rotate at 90 degrees per second has reached
		// 81, and the coin at 45 per second has reached 40.5.
		Scenes.Run(0.9f);
		Assert.True(timer != null && detach.transform.parent != null);
		Assert.Equal(-0.1f, bob.transform.localPosition.y, 2);
		Assert.Equal((81f, 40.5f), (Round(rotate.transform.localRotation.eulerAngles.z), Round(coin.transform.localRotation.eulerAngles.z)));
		// At 2.1 seconds the DestroyTimer object is gone and the 1-second DetachTimer has left its
		// parent. The bobbing then stays within ±0.52.
		Scenes.Run(1.2f);
		Assert.True(timer == null && detach.transform.parent == null);
		Scenes.Run(2);
		Assert.InRange(bob.transform.localPosition.y, -0.52f, 0.52f);
	}

	[Fact]
	public void DebugGuiShowsTheWheelsRpmAndGround()
	{
		Game.Reset();
		DebugGui debug = Scenes.Add<DebugGui>("Debug");
		debug.gameObject.AddComponent<GUIText>();
		debug.wheelCol = Scenes.Add<WheelCollider>("Wheel");
		(debug.wheelCol.rpm, debug.wheelCol.isGrounded) = (123.7f, true);
		Host.Frame(Scenes.frame);
		// An rpm of 123.7 is shown as 123, cut rather than rounded. The GUIText is added first
		// because DebugGui writes to guiText.
		Assert.Equal("Wheel RPM: 123 Grounded: True", debug.guiText.text);
	}
}
