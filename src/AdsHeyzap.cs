using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;


/// <summary>
/// Heyzap setup for interstitials, banners and rewarded videos. Every show pauses time and mutes
/// audio, and every path that closes the ad undoes both.
/// </summary>
public class AdsHeyzap : MonoBehaviour {

	public static AdsHeyzap instance;
	/// <summary>
	/// Static, so the SDK starts and the global listeners are set only once per process, even if a
	/// new instance appears on another scene load.
	/// </summary>
	static bool isInit;
	private static HZBannerAd.AdDisplayListener bannerListener;
	private static HZInterstitialAd.AdDisplayListener interstitialListener;
	private static HZIncentivizedAd.AdDisplayListener incentivizedListener;
		
	void Awake() { 
		instance = this; 
	}

	void Start () {
		if (!isInit) {
			HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
			SetUpInterstitialDisplayListener();
			SetUpRewardedVideoListener();
			SetUpBannerDisplayListener();
			isInit = true;
			Debug.Log("initialized heyzap");
			// Prefetches a rewarded video so it can be ready at the first request.
			if (!HZIncentivizedAd.IsAvailable()) {
				HZIncentivizedAd.Fetch();
			}
		}
	}

	private void ShowBanner() {
		HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Position = HZBannerShowOptions.POSITION_TOP } );
	}
    
	public void ShowInterstitial() {
		HZInterstitialAd.Show();
	}
    
    //Setup events : https://developers.heyzap.com/docs/handling_events

	private void SetUpBannerDisplayListener() {
		// Add a global listener to receive ad events
		HZBannerAd.AdDisplayListener listener = delegate( string adState, string adTag ) {
			if( adState == "loaded" ) { //When the ad has loaded.
			}
            
			if( adState == "error" ) {
				//An error occured during loading.
			}
            
			if( adState == "click" ) { //When the ad is first clicked.
			}
		};
		HZBannerAd.SetDisplayListener( listener );
	}

	private void SetUpInterstitialDisplayListener() {
		// Add a global listener to receive ad events
		HZInterstitialAd.AdDisplayListener listener = delegate( string adState, string adTag ) {
			if( adState.Equals("show") ) { //When the ad is displayed on the screen
				// Only a volume of exactly 1 counts as sound on. That state goes into
				// wasSoundEnabled so hide can restore it; any other volume is left untouched and
				// is not raised to 1 afterwards.
				if (AudioListener.volume == 1) { ObscuredPrefs.SetBool("wasSoundEnabled", true); AudioListener.volume = 0; } else { ObscuredPrefs.SetBool("wasSoundEnabled", false); }
				// Pauses gameplay while the ad covers the screen; hide sets it back to 1.
				Time.timeScale = 0;
			}
			if( adState.Equals("hide") ) { //When the ad is hidden and control returns to the application
				if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
				Time.timeScale = 1;
			}
			if( adState.Equals("click") ) { //When the ad is clicked.
			}
			// A failed show may follow a show event, so audio and time are restored here too.
			if( adState.Equals("failed") ) { //If the ad failed to show for some reason.
				if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
				Time.timeScale = 1;
			}
			if( adState.Equals("available") ) { //When the ad is available to be displayed. *
			}
			if( adState.Equals("fetched_failed") ) { //When the ad has failed to load.
			}
			if( adState.Equals("audio_starting") ) { //When the ad audio is starting.
			}
			if( adState.Equals("audio_finished") ) { //When the ad audio has finished playing.
			}
		};
		HZInterstitialAd.SetDisplayListener( listener );
	}

	private void SetUpRewardedVideoListener() {
		// Add a global listener to receive ad events
		HZIncentivizedAd.AdDisplayListener listener = delegate( string adState, string adTag ) {
			if( adState.Equals("show") ) { //When the ad is displayed on the screen
				if (AudioListener.volume == 1) { ObscuredPrefs.SetBool("wasSoundEnabled", true); AudioListener.volume = 0; } else { ObscuredPrefs.SetBool("wasSoundEnabled", false); }
				Time.timeScale = 0;
				// The next video is requested as soon as this one shows, so another can be ready
				// after it closes.
				if (!HZIncentivizedAd.IsAvailable()) {
					HZIncentivizedAd.Fetch();
				}
			}
			if( adState.Equals("hide") ) { //When the ad is hidden and control returns to the application
				if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
				Time.timeScale = 1;
				if (!HZIncentivizedAd.IsAvailable()) {
					HZIncentivizedAd.Fetch();
				}
			}
			if( adState.Equals("click") ) { //When the ad is clicked.
			}
			// A failed show may follow a show event, so audio and time are restored here too.
			if( adState.Equals("failed") ) { //If the ad failed to show for some reason.
				if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
				Time.timeScale = 1;
			}
			if( adState.Equals("available") ) { //When the ad is available to be displayed. *
			}
			if( adState.Equals("fetched_failed") ) { //When the ad has failed to load.
			}
			// The reward path restores audio and time as well as hide does. Repeating it only sets
			// the same values again.
			if( adState.Equals("incentivized_result_complete") ) { //When the user should be rewarded for watching a video.
				Debug.Log("heyzap reward completed");
				AdsController.instance.RewardPlayer();
				if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
				Time.timeScale = 1;
			}
			// An incomplete video gives no reward but must still unpause.
			if( adState.Equals("incentivized_result_incomplete") ) { //When the user should not be rewarded for ending a video early.
				if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
				Time.timeScale = 1;
			}
		};
		HZIncentivizedAd.SetDisplayListener( listener );
	}
}
