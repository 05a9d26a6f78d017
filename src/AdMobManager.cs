/*
 * Creates, loads and shows the app's AdMob banner and interstitial when ads are not locked in
 * GameSave, and exposes them through static fields and methods so other scripts can hide, show or
 * trigger them. Awake must have run with ads unlocked before the static methods are called,
 * because they use the fields without a null check.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour
{
    public static BannerView bannerView;
    public static InterstitialAd interstitialAd;

    void Awake()
    {
     if (GameSave.lockAds == 0)
    {

        // The ads of the scene before are destroyed, so their native views don't stay.
        if (bannerView != null)
            bannerView.Destroy();
        if (interstitialAd != null)
            interstitialAd.Destroy();
        // The same request object is used for both loads.
        bannerView = new BannerView("ca-app-pub-0000000000000000/0000000000", AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        interstitialAd = new InterstitialAd("ca-app-pub-0000000000000000/1111111111");
        interstitialAd.LoadAd(request);
        // The banner is shown explicitly only in these two selection scenes.
        if (Application.loadedLevelName == "CarSelectionScene" || Application.loadedLevelName == "LevelSelectionScene")
        {
            bannerView.Show();
        }
    }
    }
    public static void HideBanner()
    {
        if (GameSave.lockAds == 0)
        {
            bannerView.Hide();
        }
    }

    public static void ShowBanner()
    {
        if (GameSave.lockAds == 0)
        {
            bannerView.Show();
        }
    }

    public static void ShowAd()
    {
        if (GameSave.lockAds == 0)
        {
            // If the interstitial has not finished loading, the call does nothing.
            if (AdMobManager.interstitialAd.IsLoaded())
            {
                AdMobManager.interstitialAd.Show();
            }
        }
    }
}
