/*
 * Decides when to show Heyzap interstitials, checks and shows rewarded video and the MNectar
 * rewarded unit, and shows or hides a top banner. Interstitials are paced by a stored game
 * countdown, GamesToInterstitial, which drops each game and is reset to a random 2 or 3 after an
 * interstitial or a reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Heyzap;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsController : MonoBehaviour {

	const int INTERSTITIAL_EVERY_GAMES_MIN = 2;
	const int INTERSTITIAL_EVERY_GAMES_MAX = 3;
	const float GAME_OVER_AD_DELAY = 0.5f;
	const float BANNER_AD_DELAY = 1f;

	public static AdsController instance;
	public MiddleButtonController mbc;

	void Awake() { 
		instance = this; 
	}

	/// <summary>
	/// Example: GamesToVideo at 5 and the countdown at 1 drops it to 0. If an ad is loaded, it
	/// shows 0.5 s later and the countdown becomes 2 or 3. Otherwise a fetch starts, and the
	/// countdown, now 0 or below, fires on the next call that finds an ad ready.
	/// </summary>
	public void HandleInterstitial() {
		if (!ObscuredPrefs.GetBool("AdsRemoved")) { 
			if (Prefs.GetInt("GamesToVideo") <= 0) {
				return;
			}
			if (Prefs.GetInt("GamesToVideo") != 1) {
				Prefs.AddInt("GamesToInterstitial", -1);
			}
			if (IsInterstitialReady()) {
				if (Prefs.GetInt("GamesToInterstitial") <= 0) {
					Invoke("ShowInterstitial", GAME_OVER_AD_DELAY);
					// Random.Range with int bounds excludes the upper bound, hence the +1 so that
					// 3 is possible.
					Prefs.SetInt("GamesToInterstitial", UnityEngine.Random.Range(INTERSTITIAL_EVERY_GAMES_MIN, INTERSTITIAL_EVERY_GAMES_MAX + 1));
				}
			} else {
				LoadInterstitial();
			}
		}
	}

	private bool IsInterstitialReady() {
		if (HZInterstitialAd.IsAvailable()) {
			return true;
		}
		return false;
	}

	private void LoadInterstitial() {
		if (!HZInterstitialAd.IsAvailable()) {
			HZInterstitialAd.Fetch();
		}
	}

	private void ShowInterstitial() {
		if (!ObscuredPrefs.GetBool("AdsRemoved")) {
			HZInterstitialAd.Show();
		}
	}

	public bool IsRewardedVideoAvailable() {
		if (HZIncentivizedAd.IsAvailable()) {
			return true;
		}
		HZIncentivizedAd.Fetch();
		return false;
	}

	public bool IsRewardedGameAvailable() {
		if(MNectar.isRewardableReady(AdsMNectar.adUnitId)) {
			return true;
		}
		MNectar.requestRewardable(AdsMNectar.adUnitId);
		return false;
	}


	public void ShowRewardedVideo() {
		HZIncentivizedAd.Show();
	}

	public void ShowRewardedGame() {
		MNectar.showRewardable(AdsMNectar.adUnitId);
	}

	public void RewardPlayer() {
		Debug.Log("Rewarding player");
		mbc.VideoCompleted();
		Prefs.SetInt("GamesToInterstitial", UnityEngine.Random.Range(INTERSTITIAL_EVERY_GAMES_MIN, INTERSTITIAL_EVERY_GAMES_MAX + 1));
	}

	public void ShowBanner() {
		Invoke("DelayedBanner", BANNER_AD_DELAY);
	}

	private void DelayedBanner() {
		HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Position = HZBannerShowOptions.POSITION_TOP } );
	}

	public void HideBanner() {
		HZBannerAd.Hide();
	}

}
