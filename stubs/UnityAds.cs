// Stand-in for Unity Ads (UnityEngine.Advertisements, an ad service, not rebuilt) and its helper
// script UnityAdsHelper: a video is always ready, and a shown video plays to its end.
using System;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// The service's side: how many videos were shown.
		public static int shown;

		public static bool IsReady() { return true; }

		public static void Show(string zoneId, ShowOptions options)
		{
			shown++;
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}

public static class UnityAdsHelper
{
	public static void ShowVideoAd() { Advertisement.Show(null, null); }
}
