// Stand-in for the ad network (banner and rewarded video) behind CrossCtl's banner_* and OnButton_Ads.
using System;

/// <summary>
/// Shows nothing: each call prints one line. The video plays at once to its end; the reward is the
/// game server's answer (ADS_RPL), not this class's.
/// </summary>
public static class AdService {
	public static void ShowBanner(string adUnitId) { UnityEngine.Debug.Log("ads: banner open"); }

	public static void SetBannerVisible(bool visible) { UnityEngine.Debug.Log(visible ? "ads: banner shown" : "ads: banner hidden"); }

	public static void CloseBanner() { UnityEngine.Debug.Log("ads: banner closed"); }

	public static void ShowRewardedVideo(Action<bool> onFinished) {
		UnityEngine.Debug.Log("ads: rewarded video watched");
		if (onFinished != null) onFinished(true);
	}
}
