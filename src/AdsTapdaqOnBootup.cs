/*
 * Shows at most one Tapdaq interstitial per app run. It does so only if one becomes available
 * within the first 6 seconds this component has been updating, ads are not removed, and the static
 * blockTapdaqInterstitial switch is off.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsTapdaqOnBootup : MonoBehaviour {

	bool hasShowedInterstitial = false;
	public static bool blockTapdaqInterstitial = false;
	float timeSinceStart;
	/// <summary>
	/// Static, so once set it stays set across scene loads and new instances for the rest of the
	/// session, unlike hasShowedInterstitial.
	/// </summary>
	static bool shownOnce = false;

	void OnEnable() {
		if (!ObscuredPrefs.GetBool("AdsRemoved")) { 
			Tapdaq.hasInterstitialsAvailableForOrientation += DisplayInterstitialWhenAvailable;
			Tapdaq.didCloseInterstitial += DidCloseInterstitial;
			hasShowedInterstitial = false;
		}
	}

	void OnDisable() {
		if (!ObscuredPrefs.GetBool("AdsRemoved")) { 
			Tapdaq.hasInterstitialsAvailableForOrientation -= DisplayInterstitialWhenAvailable;
			Tapdaq.didCloseInterstitial -= DidCloseInterstitial;
		}
	}

	void Update() {
		timeSinceStart += Time.deltaTime;
	}

	void DidCloseInterstitial() {
		Invoke("SetHasShowedInterstitial", 3f);
	}

	//https://developer.tapdaq.com/docs/ad-unit-events#extended-data
	void DisplayInterstitialWhenAvailable(string orientation) {
		// Orientation 0 is matched only to a portrait screen and 1 only to landscape; a square
		// screen matches neither.
		if (!hasShowedInterstitial && timeSinceStart < 6f) {
			int Orientation = int.Parse(orientation);

			if (!blockTapdaqInterstitial && !shownOnce && Screen.width < Screen.height && Orientation == 0) {
				Tapdaq.ShowInterstitial();
				shownOnce = true;
				hasShowedInterstitial = true;
			}
			if (!blockTapdaqInterstitial && !shownOnce && Screen.width > Screen.height && Orientation == 1) {
				Tapdaq.ShowInterstitial();
				shownOnce = true;
				hasShowedInterstitial = true;
			}
		}
	}

	void SetHasShowedInterstitial() {
		hasShowedInterstitial = false;
	}

}
