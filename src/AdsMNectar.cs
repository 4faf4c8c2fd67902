/*
 * Drives one MNectar rewarded ad unit. Start initialises the unit with extra key/value parameters
 * and requests the first ad, and the handlers wired in OnEnable react to its lifecycle. While an
 * ad is on screen the game is paused and muted. Dismissal, failure or a reward restores the time
 * scale and, if it was on before, sound, using the wasSoundEnabled flag saved in ObscuredPrefs at
 * show time. A granted reward is passed to AdsController.instance.RewardPlayer, and AdsController
 * also reads adUnitId for its own checks and show calls.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsMNectar : MonoBehaviour {

    public static string adUnitId = "YOUR_MNECTAR_AD_UNIT_ID";

    void Start () {
		Dictionary<string, string> ext = new Dictionary<string, string>();
		ext.Add("pub_param1", "value 1");
		ext.Add("pub_param2", "value 2");
		ext.Add("pub_param3", "value 3");
		MNectar.initAdUnit(adUnitId, ext);
		LoadAd();
    }

    public void LoadAd() {
        MNectar.requestRewardable(adUnitId);
    }

    public void ShowAd() {
        MNectar.showRewardable(adUnitId);
    }

    /// <summary>
    /// Every handler added here must be removed with the same delegate in OnDisable.
    /// MNectarManager's events are static and would otherwise keep calling this component after it
    /// is disabled or destroyed.
    /// </summary>
    void OnEnable() {
        // Listen to all impression-related events
        MNectarManager.onRewardableLoadedEvent += onRewardableLoadedEvent;
        MNectarManager.onRewardableFailedEvent += onRewardableFailedEvent;
        MNectarManager.onRewardableWillShowEvent += onRewardableWillShowEvent;
        MNectarManager.onRewardableWillDismissEvent += onRewardableWillDismissEvent;
        MNectarManager.onRewardableDidShowEvent += onRewardableShownEvent;
        MNectarManager.onRewardableDidDismissEvent += onRewardableDismissedEvent;
        MNectarManager.onRewardableClickedEvent	+= onRewardableClickedEvent;
        MNectarManager.onRewardableShouldRewardUserEvent += onRewardableShouldRewardUserEvent;
    }
	
	void OnDisable() {
		// Remove all event handlers
		MNectarManager.onRewardableLoadedEvent		-= onRewardableLoadedEvent;
		MNectarManager.onRewardableFailedEvent		-= onRewardableFailedEvent;
		MNectarManager.onRewardableWillShowEvent	-= onRewardableWillShowEvent;
		MNectarManager.onRewardableWillDismissEvent	-= onRewardableWillDismissEvent;
		MNectarManager.onRewardableDidShowEvent		-= onRewardableShownEvent;
		MNectarManager.onRewardableDidDismissEvent	-= onRewardableDismissedEvent;
		MNectarManager.onRewardableClickedEvent		-= onRewardableClickedEvent;
        MNectarManager.onRewardableShouldRewardUserEvent -= onRewardableShouldRewardUserEvent;
	}
	
	void onRewardableLoadedEvent(string adunit) {
		Debug.Log("onRewardableLoadedEvent " + adunit);
		
		if( MNectar.isRewardableReady(adunit) )
			Debug.Log("rewardable is ready");
	}
	
	void onRewardableFailedEvent(string adunit) {
		Debug.Log("onRewardableFailedEvent");
		if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
		Time.timeScale = 1;
	}
	
	void onRewardableWillShowEvent(string adunit) {
		Debug.Log("onRewardableWillShowEvent " + adunit);
	}
		
	void onRewardableWillDismissEvent(string adunit) {
		Debug.Log("onRewardableWillDismissEvent");
	}
	
	void onRewardableShownEvent(string adunit) {
		Debug.Log("onRewardableShownEvent " + adunit);
		// Only an exact volume of 1 counts as sound on: it is saved as true and volume goes to 0.
		// Any other volume is saved as false and left as is, so the restore paths never raise it.
		if (AudioListener.volume == 1) { ObscuredPrefs.SetBool("wasSoundEnabled", true); AudioListener.volume = 0; } else { ObscuredPrefs.SetBool("wasSoundEnabled", false); }
		Time.timeScale = 0;
		//Called when ad is shown
		if (!MNectar.isRewardableReady(adunit)) {
			LoadAd();
		}
	}
	
	void onRewardableDismissedEvent(string adunit) {
		Debug.Log("onRewardableDismissedEvent");
		if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
		Time.timeScale = 1;
		//Called when ad is dismissed. Time to resume the game and audio
		if (!MNectar.isRewardableReady(adunit)) {
			LoadAd();
		}
	}
	
	void onRewardableClickedEvent(string adunit) {
		Debug.Log("onRewardableClickedEvent");
	}

    void onRewardableShouldRewardUserEvent(string adunit, string rewardType, string rewardAmount) {
        Debug.Log("onRewardableShouldRewardUser " + rewardAmount + " " + rewardType);
		AdsController.instance.RewardPlayer();
		if (ObscuredPrefs.GetBool("wasSoundEnabled")) { AudioListener.volume = 1; }
		Time.timeScale = 1;
    }
}
