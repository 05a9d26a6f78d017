/*
 * Shows one map at a time, cycling through the images with wraparound, along with that map's saved
 * best time, coins, drifts and gas tanks from GameSave. Playing stores the chosen map's scene
 * address in CurrentPlay and loads the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionSystem : MonoBehaviour {
	public Text currentMapTime;
	public Text currentMapCoins;
	public Text currentMapDrifts;
	public Text currentMapGasTanks;
	public Image currentMapImage;
	public Sprite[] images;
	public int[] mapAddress;

	float time;
	int coin;
	int drift;
	int gasTank;
	/// <summary>
	/// This index goes up to images.Length - 1 and also indexes mapAddress and GameSave's
	/// three-entry per-map arrays, so those need at least as many entries as images.
	/// </summary>
	int currentMapIndex;

	// Use this for initialization
	void Start () {
		currentMapIndex = 0;
		currentMapImage.sprite = images [0];

		time = GameSave.times [0];
		coin = GameSave.coins [0];
		drift = GameSave.drifts [0];
		gasTank = GameSave.gasTanks [0];
		
		// The time is treated as seconds and shown as hours:minutes:seconds. For example, 3725.4
		// gives 01:02:05.
		currentMapTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)(time / 3600), (int)(time / 60)%60, (int)time % 60);
		currentMapCoins.text = coin.ToString();
		currentMapDrifts.text = drift.ToString();
		currentMapGasTanks.text = gasTank.ToString();
	}

	public void NextMapButton(){
		currentMapIndex++;

		// Stepping past the last map wraps back to 0, and PrevMapButton wraps -1 to the last map.
		if (currentMapIndex >= images.Length) {
			currentMapIndex = 0;
		}
		
		time = GameSave.times [currentMapIndex];
		coin = GameSave.coins [currentMapIndex];
		drift = GameSave.drifts [currentMapIndex];
		gasTank = GameSave.gasTanks [currentMapIndex];


		currentMapImage.sprite = images [currentMapIndex];
		currentMapTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)(time / 3600), (int)(time / 60)%60, (int)time % 60);
		currentMapCoins.text = coin.ToString();
		currentMapDrifts.text = drift.ToString();
		currentMapGasTanks.text = gasTank.ToString();
	}

	public void PrevMapButton(){
		currentMapIndex--;
		
		if (currentMapIndex <= -1) {
			currentMapIndex = images.Length-1;
		}

		time = GameSave.times [currentMapIndex];
		coin = GameSave.coins [currentMapIndex];
		drift = GameSave.drifts [currentMapIndex];
		gasTank = GameSave.gasTanks [currentMapIndex];

		
		currentMapImage.sprite = images [currentMapIndex];
		currentMapTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)(time / 3600), (int)(time / 60)%60, (int)time % 60);
		currentMapCoins.text = coin.ToString();
		currentMapDrifts.text = drift.ToString();
		currentMapGasTanks.text = gasTank.ToString();
	}
	

	public void PlayButton(){
		AdMobManager.HideBanner ();
        CurrentPlay.selectedMap = mapAddress [currentMapIndex];
		Application.LoadLevel ("LoadingScene");   
	}
	public void BackButton(){
		Application.LoadLevel ("CarSelectionScene");   
	}

    public void TrainingTrackButton() {

        // Sets map 2 directly, outside the list. Unlike PlayButton, it does not hide the banner.
        CurrentPlay.selectedMap = 2;
        Application.LoadLevel("LoadingScene");

    }

}
