// Stand-in for the ad services (Unity Ads and the AdsManager plug-in): nothing is shown; each call says what it would show and is counted.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static string gameId;
		public static int shown;
		static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			Advertisement.gameId = gameId;
			initialized = true;
			Console.WriteLine("Advertisement.Initialize: ad service started for " + gameId);
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static void Show()
		{
			shown++;
			Console.WriteLine("Advertisement.Show: an ad would show here");
		}
	}
}

public class AdsManager
{
	public static AdsManager Instance = new AdsManager();
	public int interstitials;
	public int banners;

	public void ShowInterstitial()
	{
		interstitials++;
		Console.WriteLine("AdsManager: an interstitial would show here");
	}

	public void ShowSmartBannerAtTop()
	{
		banners++;
		Console.WriteLine("AdsManager: a banner would show at the top");
	}
}
