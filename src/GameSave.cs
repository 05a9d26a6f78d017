/*
 * Loads per-car upgrade stats, unlock flags and per-map best results from PlayerPrefs into static
 * arrays when Start runs. SaveCurrentCar writes one car's stats back and reports the gold total to
 * a leaderboard. Other scripts index these arrays by car or by map, so they see saved values only
 * after Start has run.
 */
using UnityEngine;

public class GameSave : MonoBehaviour
{

	/// <summary>
	/// The per-car arrays hold 15 entries and are indexed by car number.
	/// </summary>
	static public int[] speeds = new int[15];
	static public int[] handlings = new int[15];
	static public int[] fuelCapacities = new int[15];
    static public int[] healths = new int[15];
    static public int[] locks = new int[15];
    /// <summary>
    /// The per-map arrays hold 3 entries and are indexed by map position.
    /// </summary>
    static public float[] times = new float[3];
    static public int[] coins = new int[3];
    static public int[] drifts = new int[3];
    static public int[] gasTanks = new int[3];
    static public int totalGold;
    static public int multiplayerPoints;
    static public int lockAds;


    // Use this for initialization
    void Start () {     
 
    
        // A missing PlayerPrefs key reads as 0, so an unplayed map shows zero time, coins, drifts
        // and gas tanks.
        for (int i = 0; i < times.Length; i++)
        {
            times[i] = PlayerPrefs.GetFloat("times" + i);
            coins[i] = PlayerPrefs.GetInt("coins" + i);
            drifts[i] = PlayerPrefs.GetInt("drifts" + i);
            gasTanks[i] = PlayerPrefs.GetInt("gasTanks" + i);
        }

        lockAds = PlayerPrefs.GetInt("lockAds");

        totalGold = PlayerPrefs.GetInt("gold");
        multiplayerPoints = PlayerPrefs.GetInt("multiplayerPoints");

        for (int i = 0; i < 15; i++)
        {
            // Car 0's speed is raised to at least 10. Other cars keep whatever is stored,
            // including 0.
            if (i == 0 && PlayerPrefs.GetInt("speed" + 0) < 10)
            {             
                speeds[0] = 10;
            }
            else
            {
                speeds[i] = PlayerPrefs.GetInt("speed" + i);
            }
           

            handlings[i] = PlayerPrefs.GetInt("handling" + i);
            int fuel = PlayerPrefs.GetInt("fuel" + i);

            // Fuel has a floor of 4 and health a floor of 2. For example, a stored fuel of 0
            // becomes 4.
            if (fuel > 4)
            {
               fuelCapacities[i] = fuel;
            }
            else
            {
                fuel = 4;
               fuelCapacities[i] = fuel;               
            }

            int health = PlayerPrefs.GetInt("health" + i);

            if (health > 2)
            {
                healths[i] = health;
            }
            else
            {
                healths[i] = 2;
            }

            // Car 0 is unlocked no matter what flag is stored.
            if (i == 0)
            {
                locks[0] = 1;
            }
            else
            {
                locks[i] = PlayerPrefs.GetInt("lock"+i);
            }
            
        }
    }

	/// <summary>
	/// Writes only car i's stats plus the shared gold total. Per-map results and multiplayer points
	/// are not saved here.
	/// </summary>
	static public void SaveCurrentCar(int i){
        PlayerPrefs.SetInt("gold", totalGold);
        PlayerPrefs.SetInt("speed" + i, speeds[i]);
		PlayerPrefs.SetInt("handling" + i, handlings[i]);
		PlayerPrefs.SetInt("fuel" + i, fuelCapacities[i]);
        PlayerPrefs.SetInt("health" + i, healths[i]);
        PlayerPrefs.SetInt("lock" + i, locks[i]);
        GooglePlayManager.ReportGoldToLeaderboard(totalGold);
	}
}
