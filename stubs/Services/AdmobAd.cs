// Stand-in for the ad service plug-in: it shows no ad, it only logs what it is asked.
using UnityEngine;

public class AdmobAd {
	public static AdmobAd instance = new AdmobAd();

	public void initAd() {
		Debug.Log("AdmobAd: initAd()");
	}

	public void showInterstitial() {
		Debug.Log("AdmobAd: showInterstitial()");
	}

	public void hideAllAd() {
		Debug.Log("AdmobAd: hideAllAd()");
	}
}
