// Stand-in for the Google Mobile Ad plug-in and its ad service, which can't be had here: only the
// calls MyAdmobBanner makes. No network: a banner is on screen or not, an interstitial is loaded
// at once and shown as a line on standard output.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner {
	public bool IsOnScreen { get; private set; }

	public void Show(){
		IsOnScreen = true;
	}

	public void Hide(){
		IsOnScreen = false;
	}
}

public static class GoogleMobileAd {
	static Dictionary<string, Action> listeners = new Dictionary<string, Action>();
	static bool interstitialLoaded;

	public static void Init(){
		listeners.Clear();
	}

	public static void SetBannersUnitID(string id, string id2, string id3){}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size){
		return new GoogleMobileAdBanner();
	}

	public static void SetInterstisialsUnitID(string id, string id2, string id3){}

	public static void addEventListener(string eventName, Action listener){
		listeners[eventName] = listener;
	}

	public static void LoadInterstitialAd(){
		interstitialLoaded = true;
		Action listener;
		if (listeners.TryGetValue("on_interstitial_ad_loaded", out listener))
			listener();
	}

	public static void ShowInterstitialAd(){
		if (interstitialLoaded) {
			interstitialLoaded = false;
			Console.WriteLine("interstitial ad shown");
		}
	}
}
