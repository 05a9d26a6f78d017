// Stand-in for AdMob (GoogleMobileAds.Api, an ad service, not rebuilt): each ad keeps whether it is
// loaded and shown; nothing is fetched or drawn.
namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public bool loaded { get; private set; }
		public bool shown { get; private set; }

		public BannerView(string adUnitId, AdSize size, AdPosition position) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public void Show() { shown = true; }

		public void Hide() { shown = false; }

		public void Destroy() { loaded = shown = false; }
	}

	public class InterstitialAd
	{
		public bool loaded { get; private set; }
		public bool shown { get; private set; }

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Destroy() { loaded = shown = false; }

		// A loaded interstitial is shown once; it must be loaded again to show again.
		public void Show()
		{
			shown |= loaded;
			loaded = false;
		}
	}
}
