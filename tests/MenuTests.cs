/*
 * Drives the car-selection shop, the menus, level selection, the loading scene, ads, audio and
 * saved preferences through the public button methods of scene objects, then checks UI text,
 * GameSave statics and PlayerPrefs. Most tests begin with Shop, which resets the statics, seeds
 * the gold preference and loads StartingScene, so the CarShowAnim of the scene that follows can be
 * found. Time moves only through Scenes.Run, Host.Frame and Program.Settle, so any slide, delayed
 * load or scene change needs one of them before its effect is asserted. Because each test derives
 * from GameTest, it also fails if any frame logged an error.
 */
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Reads the slider of stat bar i. The upgrade test shows the order: 0 speed, 1 handling, 2
	/// fuel capacity and 3 health.
	/// </summary>
	static float Bar(CarShowAnim shop, int i) { return shop.bars[i].GetComponent<Slider>().value; }

	/// <summary>
	/// Gold is written to PlayerPrefs before the load so that the start reads it into
	/// GameSave.totalGold. StartingScene then moves on to CarSelectionScene, where the shop lives.
	/// </summary>
	static CarShowAnim Shop(int gold)
	{
		Game.Reset();
		PlayerPrefs.SetInt("gold", gold);
		Game.Load("StartingScene");
		return Game.Find<CarShowAnim>();
	}

	[Fact]
	public void SaveCurrentCarStoresTheCarAndReportsTheGold()
	{
		// The GameSave arrays for car 1 are filled by hand, so SaveCurrentCar is checked on its
		// own, without any shop action behind it.
		Game.Start();
		GameSave.speeds[1] = 5;
		GameSave.handlings[1] = 3;
		GameSave.fuelCapacities[1] = 6;
		GameSave.healths[1] = 4;
		GameSave.locks[1] = 1;
		GameSave.totalGold = 700;
		GameSave.SaveCurrentCar(1);

		// Select(PlayerPrefs.GetInt) reads the keys in the same order as the expected values, so
		// "speed1" must hold 5, "lock1" 1 and "gold" 700.
		Assert.Equal(new[] { 5, 3, 6, 4, 1, 700 }, new[] { "speed1", "handling1", "fuel1", "health1", "lock1", "gold" }.Select(PlayerPrefs.GetInt));
		// Saving a car also reports the total gold as a score on the rich leaderboard.
		Assert.Equal(700, PlayGamesPlatform.Instance.scores["LEADERBOARD_BEST_RICH_ID"]);
	}

	[Fact]
	public void SelectNextSlidesTheNextCarInAndTheOldOneOut()
	{
		CarShowAnim shop = Shop(0);
		// After 1.2 seconds, the first model has finished sliding in to x = 0.
		Scenes.Run(1.2f);
		GameObject first = GameObject.Find("CarModel0(Clone)");
		Assert.Equal(0, first.transform.position.x, 3);

		shop.SelectNext();
		// Half a second into the slide, both models must lie between x = 1 and 24: the new one is
		// still coming in and the old one is going out.
		Scenes.Run(0.5f);
		Assert.InRange(GameObject.Find("CarModel1(Clone)").transform.position.x, 1, 24);
		Assert.InRange(first.transform.position.x, 1, 24);
		Scenes.Run(1);
		// This uses Unity's overloaded equality, so a destroyed object compares equal to null even
		// though the reference is still held.
		Assert.True(first == null);
		Assert.Equal(0, GameObject.Find("CarModel1(Clone)").transform.position.x, 3);
		Assert.Equal(1, CurrentPlay.selectedCar);
		// Car 1 has nothing saved, so its bars show the floors the start applies: speed 0,
		// handling 0, fuel 4 and health 2, as SaveTests also checks.
		Assert.Equal(new float[] { 0, 0, 4, 2 }, new[] { 0, 1, 2, 3 }.Select(i => Bar(shop, i)));
		Assert.True(shop.lockedCanvas.activeSelf);
		Assert.Equal("5000", shop.unlockPrice.text);
	}

	[Fact]
	public void BrowsingWrapsBothWaysAndWaitsForTheSlide()
	{
		CarShowAnim shop = Shop(0);
		// Going back from car 0 wraps to car 2, so there are three cars. The SelectNext that
		// follows comes while the slide is still running, so it is ignored and the selection stays
		// at 2.
		shop.SelectPrev();
		Assert.Equal(2, CurrentPlay.selectedCar);
		shop.SelectNext();
		Assert.Equal(2, CurrentPlay.selectedCar);
		Scenes.Run(1.5f);
		// Once the slide has finished, going forward from car 2 wraps to car 0. Car 0 is unlocked,
		// so the locked canvas is hidden.
		shop.SelectNext();
		Assert.Equal(0, CurrentPlay.selectedCar);
		Assert.False(shop.lockedCanvas.activeSelf);
	}

	[Fact]
	public void UpgradeWithEnoughGoldRaisesTheValueAndSavesIt()
	{
		// Car 0 starts at its speed floor of 10 and the engine costs 5500. From 10000 gold this
		// leaves 4500 and speed 11, both in the statics and in PlayerPrefs.
		CarShowAnim shop = Shop(10000);
		shop.UpgradeSpeed();
		Assert.True(shop.buyPanel.activeSelf);
		Assert.Equal(("Upgrade Car Engine?", "10000", "5500"), (shop.buyQuestion.text, shop.youHaveCount.text, shop.costCount.text));

		shop.BuyButtonYes();
		Assert.Equal((11, 4500), (GameSave.speeds[0], GameSave.totalGold));
		Assert.Equal((11, 4500), (PlayerPrefs.GetInt("speed0"), PlayerPrefs.GetInt("gold")));
		Assert.Equal(("4500", 11f), (shop.goldText.text, Bar(shop, 0)));
		Assert.False(shop.buyPanel.activeSelf);
	}

	[Fact]
	public void EachUpgradeTakesItsOwnCostAndRaisesItsOwnValue()
	{
		CarShowAnim shop = Shop(10000);
		// Each upgrade opens the buy panel and is confirmed at once. Handling goes 0 to 1, fuel 4
		// to 5 and health 2 to 3, costing 400, 1500 and 1800, so 10000 - 3700 = 6300 gold remains.
		shop.UpgradeHandling();
		shop.BuyButtonYes();
		shop.UpgradeFuelCapacity();
		shop.BuyButtonYes();
		shop.UpgradeHealth();
		shop.BuyButtonYes();

		Assert.Equal((1, 5, 3), (GameSave.handlings[0], GameSave.fuelCapacities[0], GameSave.healths[0]));
		Assert.Equal(10000 - 400 - 1500 - 1800, GameSave.totalGold);
		Assert.Equal(new float[] { 10, 1, 5, 3 }, new[] { 0, 1, 2, 3 }.Select(i => Bar(shop, i)));
	}

	[Fact]
	public void TooLittleGoldOrALockedCarBuysNothing()
	{
		CarShowAnim shop = Shop(4000);
		// Car 1 is locked, so an upgrade opens no panel at all.
		shop.SelectNext();
		shop.UpgradeSpeed();
		Assert.False(shop.buyPanel.activeSelf);

		shop.UnlockButton();
		Assert.Equal(("Buy this car?", "5000"), (shop.buyQuestion.text, shop.costCount.text));
		// The car costs 5000 but only 4000 is held, so Yes sends the player to the store panel and
		// changes neither the lock nor the gold.
		shop.BuyButtonYes();
		Assert.True(shop.goToStorePanel.activeSelf);
		Assert.Equal((0, 4000), (GameSave.locks[1], GameSave.totalGold));

		// Gold is set in the static directly, so the shop reads GameSave.totalGold at the time of
		// purchase. No closes the panel without buying.
		GameSave.totalGold = 6000;
		shop.UnlockButton();
		shop.BuyButtonNo();
		Assert.False(shop.buyPanel.activeSelf);
		shop.UnlockButton();
		// With 6000 gold, 5000 is paid, 1000 remains, the lock is saved as "lock1" = 1 and the
		// locked canvas goes away.
		shop.BuyButtonYes();
		Assert.Equal((1, 1000, 1), (GameSave.locks[1], GameSave.totalGold, PlayerPrefs.GetInt("lock1")));
		Assert.False(shop.lockedCanvas.activeSelf);
	}

	[Fact]
	public void MenuButtonsSwapTheirCanvases()
	{
		CarShowAnim shop = Shop(0);
		// Each button shows its own canvas and hides the car-select one. The matching exit button
		// brings car-select back.
		shop.GoToSettings();
		Assert.True(shop.settingsCanvas.activeSelf && !shop.carSelectCanvas.activeSelf);
		shop.ExitSettings();
		shop.GoToLeaderBoardButton();
		Assert.True(shop.leaderBoardCanvas.activeSelf && !shop.carSelectCanvas.activeSelf);
		shop.ExitLeaderBoardButton();
		Assert.True(shop.carSelectCanvas.activeSelf && !shop.leaderBoardCanvas.activeSelf);
		shop.PlayButton();
		shop.PlayMultiplayerButton();
		Assert.True(shop.multiplayerCanvas.activeSelf && !shop.gameModeCanvas.activeSelf);
		shop.ExitMultiplayerCanvas();
		Assert.True(shop.gameModeCanvas.activeSelf);
		shop.ExitGameModeCanvas();
		Assert.True(shop.carSelectCanvas.activeSelf && !shop.gameModeCanvas.activeSelf);
		// The invitation canvas is shown by hand so that the ignore button has something to hide.
		shop.invitaionCanvas.SetActive(true);
		shop.IgnoreInvitaionButton();
		Assert.False(shop.invitaionCanvas.activeSelf);

		shop.PlayButton();
		shop.PlaySingleplayerButton();
		// The scene switch is asserted only after one frame has run.
		Host.Frame(Scenes.frame);
		Assert.Equal("LevelSelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void ALockedCarCannotPlayAndEscapeQuits()
	{
		CarShowAnim shop = Shop(0);
		// Car 1 is locked, so Play does not open the game-mode canvas.
		shop.SelectNext();
		shop.PlayButton();
		Assert.False(shop.gameModeCanvas.activeSelf);
		shop.LoadLevel(0);
		Host.Frame(Scenes.frame);
		Assert.Equal("CarSelectionScene", Application.loadedLevelName);

		// Escape held during a frame sets Host.quit.
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame(Scenes.frame);
		Assert.True(Host.quit);
	}

	[Fact]
	public void StorePaysOnlyWhatTheMarketPaid()
	{
		CarShowAnim shop = Shop(100);
		shop.GoToStoreButton();
		Assert.True(shop.storeCanvas.activeSelf && !shop.carSelectCanvas.activeSelf);
		// Opening the store starts the in-app billing service. Buying while the market does not
		// pay leaves both gold and lockAds untouched.
		shop.StoreButton();
		Assert.True(SoomlaStore.iabServiceStarted);
		shop.StoreBuyButton("coins_550k");
		Assert.Equal((100, 0), (GameSave.totalGold, GameSave.lockAds));

		// After the trip to World01 and back home, a fresh CarShowAnim is looked up, because the
		// old one went with its scene.
		Game.Load("World01");
		Game.Find<CurrentPlay>().HomeButton();
		Program.Settle();
		shop = Game.Find<CarShowAnim>();
		shop.StoreButton();
		// The market pays only from here on. The 550k coin pack adds 550000 to 100, giving 550100,
		// and it also sets lockAds to 1, so it turns off ads. The store then closes and the
		// billing service stops.
		SoomlaStore.marketPays = true;
		shop.StoreBuyButton("coins_550k");
		Assert.Equal((550100, 1), (GameSave.totalGold, GameSave.lockAds));
		Assert.Equal((550100, 1), (PlayerPrefs.GetInt("gold"), PlayerPrefs.GetInt("lockAds")));
		Assert.Equal("550100", shop.goldText.text);
		Assert.True(shop.carSelectCanvas.activeSelf && !shop.storeCanvas.activeSelf);
		Assert.False(SoomlaStore.iabServiceStarted);

		// An item id that is not known adds no gold.
		shop.StoreBuyButton("coins_unknown");
		Assert.Equal(550100, GameSave.totalGold);
	}

	[Fact]
	public void AFinishedVideoAndATicketAddGold()
	{
		CarShowAnim shop = Shop(100);
		// The ad counter is read first and then compared by difference, so the test does not
		// depend on its starting value.
		int shown = Advertisement.shown;
		shop.StoreButton();
		// A finished video adds its 50 and shows one ad: 100 becomes 150, and that value is saved.
		// The 25 ticket then brings it to 175.
		shop.RewardedVideo(50);
		Assert.Equal((shown + 1, 150, 150), (Advertisement.shown, GameSave.totalGold, PlayerPrefs.GetInt("gold")));
		shop.BuyTicket(25);
		Assert.Equal(("175", 175), (shop.goldText.text, PlayerPrefs.GetInt("gold")));
		shop.StoreButton();
		shop.ExitStoreButton();
		Assert.True(shop.carSelectCanvas.activeSelf && !shop.storeCanvas.activeSelf);
	}

	[Fact]
	public void TracksShowTheirSavedStatsAndWrap()
	{
		Game.Reset();
		// A saved time of 3725.4 seconds is shown as "01:02:05", since 3725 s = 1 h, 2 min and 5
		// s. Map 0 has no saved drifts, so "0" is shown.
		PlayerPrefs.SetFloat("times0", 3725.4f);
		PlayerPrefs.SetInt("coins0", 12);
		PlayerPrefs.SetInt("drifts1", 340);
		PlayerPrefs.SetInt("gasTanks1", 3);
		Game.Load("StartingScene");
		Game.Load("LevelSelectionScene");
		LevelSelectionSystem levels = Game.Find<LevelSelectionSystem>();
		Assert.Equal(("01:02:05", "12", "0"), (levels.currentMapTime.text, levels.currentMapCoins.text, levels.currentMapDrifts.text));

		// Map 1 has no saved time, so it shows "00:00:00", and the map image comes from images[1].
		levels.NextMapButton();
		Assert.Equal(("00:00:00", "340", "3"), (levels.currentMapTime.text, levels.currentMapDrifts.text, levels.currentMapGasTanks.text));
		Assert.Same(levels.images[1], levels.currentMapImage.sprite);
		// Going forward from map 1 wraps back to map 0, and going back wraps to map 1 again, so
		// there are two maps in the browse cycle.
		levels.NextMapButton();
		Assert.Equal("01:02:05", levels.currentMapTime.text);
		levels.PrevMapButton();
		Assert.Equal("340", levels.currentMapDrifts.text);

		// Playing map 1 sets selectedMap to 1 and loads World02.
		levels.PlayButton();
		Program.Settle();
		Assert.Equal((1, "World02"), (CurrentPlay.selectedMap, Application.loadedLevelName));
	}

	[Fact]
	public void TrainingAndBackLoadTheirScenes()
	{
		Game.Start("LevelSelectionScene");
		// The training track is map 2 and has a scene of its own. Back returns to car selection.
		Game.Find<LevelSelectionSystem>().TrainingTrackButton();
		Program.Settle();
		Assert.Equal((2, "TestingTrackScene"), (CurrentPlay.selectedMap, Application.loadedLevelName));

		Game.Load("LevelSelectionScene");
		Game.Find<LevelSelectionSystem>().BackButton();
		Program.Settle();
		Assert.Equal("CarSelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingClearsTouchInputAndLoadsTheMap()
	{
		Game.Start();
		// Touch input and gameOver are left set, as a finished run would leave them, to check that
		// entering the loading scene clears the input.
		GlobalInput.go = GlobalInput.steering = 1;
		GlobalInput.handBrake = CurrentPlay.gameOver = true;
		Game.Load("LoadingScene");
		Assert.Equal("World01", Application.loadedLevelName);
		Assert.Equal((0f, 0f, false), (GlobalInput.go, GlobalInput.steering, GlobalInput.handBrake));

		// Map 10 is the one the quick game uses for World03 (see OnlineTests). From here, the
		// loading scene stays where it is and does not move on.
		CurrentPlay.selectedMap = 10;
		Game.Load("LoadingScene");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
	}

	[Fact]
	public void AdsShowOnlyWhileNotLocked()
	{
		Game.Start();
		// A banner is shown from the start. Each later scene that is loaded here shows a banner of
		// its own and hides the one before it.
		Assert.True(AdMobManager.bannerView.shown);
		AdMobManager.HideBanner();
		Assert.False(AdMobManager.bannerView.shown);
		AdMobManager.ShowBanner();
		AdMobManager.ShowAd();
		Assert.True(AdMobManager.bannerView.shown && AdMobManager.interstitialAd.shown);
		AdMobManager.HideBanner();
		Game.Load("LevelSelectionScene");
		Assert.True(AdMobManager.bannerView.shown);
		BannerView levelBanner = AdMobManager.bannerView;
		Game.Load("CarSelectionScene");
		Assert.True(AdMobManager.bannerView.shown && !levelBanner.shown);

		Game.Reset();
		// With lockAds saved as 1 before the start, no banner appears, and explicit ShowBanner and
		// ShowAd calls show nothing.
		PlayerPrefs.SetInt("lockAds", 1);
		Game.Load("StartingScene");
		Assert.False(AdMobManager.bannerView.shown);
		AdMobManager.ShowBanner();
		AdMobManager.ShowAd();
		Assert.False(AdMobManager.bannerView.shown || AdMobManager.interstitialAd.shown);
	}

	[Fact]
	public void MusicToggleMutesNewSourcesAndAClickPlays()
	{
		Game.Start();
		AudioManager audio = Game.Find<AudioManager>();
		// The toggle is turned off before Mute is called, so Mute reads it and silences the music.
		// The static AudioManager.mute carries the state into the next scene's AudioManager.
		audio.musicToggleOn.isOn = false;
		audio.Mute();
		Assert.True(audio.music.mute);
		Game.Load("CarSelectionScene");
		audio = Game.Find<AudioManager>();
		Assert.True(audio.music.mute);
		// The new scene's toggle was not touched, so calling Mute again unmutes, and the static
		// flag is cleared as well.
		audio.Mute();
		Assert.False(audio.music.mute || AudioManager.mute);

		ClickSound click = Game.Find<ClickSound>();
		click.ButtonClickSound();
		Assert.True(click.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void DeletePlayerPrefsClearsEverySavedValue()
	{
		Game.Reset();
		PlayerPrefs.SetInt("gold", 5);
		PlayerPrefs.SetFloat("times0", 2);
		// The component is added to an empty scene after Reset, and one frame is run. Both seeded
		// keys must then read back as 0.
		Scenes.Add<DeletePlayerPtefs>("DeletePlayerPtefs");
		Host.Frame(Scenes.frame);
		Assert.Equal((0, 0f), (PlayerPrefs.GetInt("gold"), PlayerPrefs.GetFloat("times0")));
	}
}
