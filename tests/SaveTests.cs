/*
 * Seeds PlayerPrefs before StartingScene and checks what the start copies into the GameSave arrays
 * and totals, including the floors it puts on each car's stats.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void StartReadsSavedProgressWithItsFloors()
	{
		Game.Reset();
		PlayerPrefs.SetInt("speed0", 3);
		PlayerPrefs.SetInt("speed1", 7);
		PlayerPrefs.SetInt("handling1", 4);
		PlayerPrefs.SetInt("fuel1", 9);
		PlayerPrefs.SetInt("fuel2", 2);
		PlayerPrefs.SetInt("health1", 5);
		PlayerPrefs.SetInt("lock0", 0);
		PlayerPrefs.SetInt("lock1", 1);
		PlayerPrefs.SetFloat("times1", 75.5f);
		PlayerPrefs.SetInt("coins1", 40);
		PlayerPrefs.SetInt("drifts1", 300);
		PlayerPrefs.SetInt("gasTanks1", 2);
		PlayerPrefs.SetInt("gold", 1234);
		PlayerPrefs.SetInt("lockAds", 1);
		Game.Load("StartingScene");

		Assert.Equal("CarSelectionScene", Application.loadedLevelName);
		// Car 0's speed becomes 10 although 3 was saved. Car 2 had nothing saved, so it gets speed
		// 0, handling 0, fuel 4 and health 2, and car 0 counts as unlocked although "lock0" is 0.
		Assert.Equal(new[] { 10, 7, 0 }, GameSave.speeds[..3]);
		Assert.Equal(new[] { 0, 4, 0 }, GameSave.handlings[..3]);
		Assert.Equal(new[] { 4, 9, 4 }, GameSave.fuelCapacities[..3]);
		Assert.Equal(new[] { 2, 5, 2 }, GameSave.healths[..3]);
		Assert.Equal(new[] { 1, 1, 0 }, GameSave.locks[..3]);
		Assert.Equal(75.5f, GameSave.times[1]);
		Assert.Equal((40, 300, 2), (GameSave.coins[1], GameSave.drifts[1], GameSave.gasTanks[1]));
		Assert.Equal((1234, 1), (GameSave.totalGold, GameSave.lockAds));
	}

	[Fact]
	public void CarZeroKeepsASavedSpeedAboveTheFloor()
	{
		Game.Reset();
		PlayerPrefs.SetInt("speed0", 12);
		Game.Load("StartingScene");

		// A saved 12, above car 0's floor of 10, is kept as it is.
		Assert.Equal(12, GameSave.speeds[0]);
	}
}
