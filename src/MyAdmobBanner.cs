/*
 * Wraps the GoogleMobileAd calls behind static methods, so other scripts can show or hide a banner
 * and show interstitials without holding a reference. Awake initialises the library, creates the
 * banner and preloads an interstitial. The static show and hide methods act only when the matching
 * inspector flag is on; Awake copies those flags to statics.
 */
using UnityEngine;

public class MyAdmobBanner : MonoBehaviour {

	public GADBannerSize size = GADBannerSize.SMART_BANNER;
	public TextAnchor anchor = TextAnchor.LowerCenter;
	public string BANNER_ID = "YOUR_BANNER_AD_UNIT_ID", INTERSTITIAL_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	public bool ShowBanner = true;
	public bool ShowInterstitial = true;
	/// <summary>
	/// Static copies of the inspector flags, set in Awake and read by the static methods.
	/// </summary>
	public static bool EnableBanner, EnableInterstital;
	bool IsInterstisialsAdReady ;
	bool isInterstitialShown = false;
	/// <summary>
	/// Shared by the static methods. It is null before any Awake, and each Awake of this component
	/// replaces it.
	/// </summary>
	private static GoogleMobileAdBanner banner;
	
	void Awake(){
		if (isInterstitialShown) {
			isInterstitialShown = false;
		}
		EnableBanner = ShowBanner;
		EnableInterstital = ShowInterstitial;
		GoogleMobileAd.Init();
		GoogleMobileAd.SetBannersUnitID(BANNER_ID,string.Empty,string.Empty);
		banner= GoogleMobileAd.CreateAdBanner(anchor,size);
		GoogleMobileAd.SetInterstisialsUnitID(INTERSTITIAL_ID,string.Empty,string.Empty);
		// When an interstitial finishes loading, this listener sets IsInterstisialsAdReady.
		GoogleMobileAd.addEventListener("on_interstitial_ad_loaded",OnInterstisialsLoaded);
		GoogleMobileAd.LoadInterstitialAd();
	}
	// Use this for initialization
	void Start () {
		if(EnableBanner)
			banner.Show();
	}
	
	// Update is called once per frame
	void Update () {}
	
	public static void hideBanner()
	{
		if(EnableBanner)
			banner.Hide ();
	}
	
	public static void showBanner()
	{
		if(EnableBanner)
			banner.Show ();
	}
	
	public static void showInterstitial(){
		if(EnableInterstital){
			GoogleMobileAd.ShowInterstitialAd ();
			// Requests the next interstitial right after showing one, so a later call has one
			// loading.
			GoogleMobileAd.LoadInterstitialAd ();
		}
	}
	
	void OnInterstisialsLoaded()
	{	
		IsInterstisialsAdReady = true; 
	}
	
	public static bool isBannerShown()
	{
		// Unlike show and hide, this does not check EnableBanner; the banner must already exist.
		return banner.IsOnScreen;
	}
}
