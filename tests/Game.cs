// The tests' start: a fresh game through example/'s scenes, as the player starts it.
using Soomla.Store;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	// A fresh start: no scene, nothing saved, and the game's statics as a new process has them.
	public static void Reset()
	{
		Host.Reset();
		Scenes.Register();
		CarShowAnim.currentCarIndex = CurrentPlay.selectedCar = CurrentPlay.selectedMap = 0;
		AudioManager.mute = false;
		GameSave.lockAds = 0;
		GlobalInput.go = GlobalInput.steering = 0;
		GlobalInput.handBrake = false;
		AdMobManager.bannerView = null;
		AdMobManager.interstitialAd = null;
		SoomlaStore.Initialized = SoomlaStore.marketPays = false;
		StoreEvents.OnMarketPurchase = null;
		StoreEvents.OnSoomlaStoreInitialized = null;
	}

	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Program.Settle();
	}

	// From StartingScene on to CarSelectionScene, then to the given scene.
	public static void Start(string scene = null)
	{
		Reset();
		Load("StartingScene");
		if (scene != null)
			Load(scene);
	}

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	// The collider of the car that the player drives.
	public static Collider Hull() { return GameObject.Find("CarCollider").GetComponent<Collider>(); }
}

// Every test fails if the game logged an error or an exception in a frame.
public abstract class GameTest : System.IDisposable
{
	public void Dispose() { Xunit.Assert.Empty(Host.errors); }
}
