/*
 * Spawns the car picked in CurrentPlay at this object's position and hands it the HUD fuel slider
 * and health bar. It also swaps between two cameras and posts a score feed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEngine : MonoBehaviour
{

    public GameObject[] cars;
    GameObject currentCar;
    public Slider feulBar;
    public GameObject healthBar;
    public GameObject smallCam;
    public GameObject bigCam;


    void Awake()
    {
        // In the scene named World02 nothing is spawned here, and CurrentPlay.currentCarTransform
        // keeps whatever value it already had.
        if (Application.loadedLevelName != "World02")
        {
            currentCar = Instantiate(cars[CurrentPlay.selectedCar], transform.position, Quaternion.identity) as GameObject;
            CurrentPlay.currentCarTransform = currentCar.transform;
            currentCar.GetComponent<NewCarEngine>().fuelBar = feulBar;
            currentCar.GetComponent<DamageSystem>().healthBar = healthBar;

        }
    }

  public void ChangeCameraButton()
    {
        // Each camera flips its own state, so the two stay opposite only if exactly one starts
        // active.
        smallCam.SetActive(!smallCam.activeSelf);
        bigCam.SetActive(!bigCam.activeSelf);
    }

    public void FacebookShareButton()
    {


        // The same score text serves as both the link name and the description.
        string s = "Check my latest score !!!\nDrifts: " + CurrentPlay.drift + " Coins: " + CurrentPlay.coins;
        string n = "https://play.google.com/store/apps/details?id=com.example.driftgame";
        string name = s;
        string description = s;
       
        FB.Feed("", n , "Drift Masters", description, name, "", "", "", "",
           "", null, null);



    }


}
