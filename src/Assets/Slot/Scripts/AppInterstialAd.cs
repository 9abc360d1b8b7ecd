/*
 * Static pass-throughs to the shared ad bridge for interstitial ads by view id. Each one returns
 * early for ad-free users: loads and shows are skipped and both status checks report false, so
 * callers treat those users as never having an ad ready.
 */
using UnityEngine;
using static Reg;

public class AppInterstialAd
{
	
	public static void LoadAd(int viewId)
	{
        if (PlatformAPI.IsAdFreeUser())
        {
            return;
        }
		
		AndroidAdBridge.Instance.LoadAd(viewId);
	}
	
	public static void ShowAd(int viewId)
	{
        if (PlatformAPI.IsAdFreeUser())
        {
            return;
        }
		
		AndroidAdBridge.Instance.ShowAd(viewId);
	}

	public static bool isAdLoaded(int viewId)
	{
        if (PlatformAPI.IsAdFreeUser())
        {
            return false;
        }

		return AndroidAdBridge.Instance.IsAdLoaded(viewId);
	}
	
	public static bool isAdLoadedWhenShow(int viewId)
	{
        if (PlatformAPI.IsAdFreeUser())
        {
            return false;
        }

		return AndroidAdBridge.Instance.IsAdLoadedWhenShow(viewId);
	}
}
