// Stand-in for the ad service, which is not rebuilt here. It shows and fetches no ad: it records
// each call in order, with its argument, for a run or a test to read.
using System.Collections.Generic;

public class AdsManager {

	public static readonly AdsManager Instance = new AdsManager ();

	public readonly List<string> calls = new List<string> ();

	public void showBanner () { calls.Add ("showBanner"); }
	public void hideBanner () { calls.Add ("hideBanner"); }
	public void hideLargeNativeAd () { calls.Add ("hideLargeNativeAd"); }
	public void showNativeAds (string type) { calls.Add ("showNativeAds(" + type + ")"); }
	public void ShowInterstitail () { calls.Add ("ShowInterstitail"); }
	public void showUnityHeyzapApplovin () { calls.Add ("showUnityHeyzapApplovin"); }
}
