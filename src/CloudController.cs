/*
 * The public save and load calls only log that cloud saving is unsupported on this platform. The
 * private helpers merge ball purchase flags and counters between local prefs and JCloudData, so a
 * value on either side only ever moves upward.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class CloudController {

	public static void SaveProgress(){
		Debug.Log("iCloud not supported on this platform");
	}

	public static void LoadProgress(){
		Debug.Log("iCloud not supported on this platform");
	}

	static void SaveUnlocks(){
		// Falls back to a count of 72 when the shop sprite list is empty.
		int count = GUI_Shop.instance.balls.Count;
		if( count == 0 ){
			count = 72;
		}
	
		for(int i = 0; i < count; i++){
			// Only true flags are copied, so a cloud flag is never cleared from here.
			if(ObscuredPrefs.GetBool("BoughtBall"+i)){
				JCloudData.SetInt("BoughtBall"+i, 1);
			}
		}	
	}

	static void LoadUnlocks(){
		int count = GUI_Shop.instance.balls.Count;
		if( count == 0 ){
			count = 72;
		}

		for(int i = 0; i < count; i++){
			if(JCloudData.GetInt("BoughtBall"+i) == 1){
				ObscuredPrefs.SetBool("BoughtBall"+i, true);
			}
		}	
	}

	/// <summary>
	/// Each counter keeps the larger of the local and cloud values. For example, a local Highscore
	/// of 50 against a cloud value of 80 leaves the cloud at 80.
	/// </summary>
	static void SaveMisc(){
		int value = Prefs.GetInt("GamesPlayed");
		if(value > JCloudData.GetInt("GamesPlayed")){
			JCloudData.SetInt("GamesPlayed", value);
		}
		value = Prefs.GetInt("Highscore");
		if(value > JCloudData.GetInt("Highscore")){
			JCloudData.SetInt("Highscore", value);
		}
		value = Prefs.GetInt("BallsUnlocked");
		if(value > JCloudData.GetInt("BallsUnlocked")){
			JCloudData.SetInt("BallsUnlocked", value);
		}
		value = Prefs.GetInt("GiftsOpened");
		if(value > JCloudData.GetInt("GiftsOpened")){
			JCloudData.SetInt("GiftsOpened", value);
		}
		if(Prefs.GetBool("AdsRemoved")){
			JCloudData.SetInt("AdsRemoved", 1);
		}
		if(Prefs.GetBool("likeForCoinsUsed")){
			JCloudData.SetInt("likeForCoinsUsed", 1);
		}

	}

	/// <summary>
	/// Mirror of SaveMisc: the cloud value replaces the local one only when it is larger, and flags
	/// are only ever turned on.
	/// </summary>
	static void LoadMisc(){
		int value = Prefs.GetInt("GamesPlayed");
		int cloudValue = JCloudData.GetInt("GamesPlayed");
		if( cloudValue > value){
			Prefs.SetInt("GamesPlayed", cloudValue);
		}
		value = Prefs.GetInt("Highscore");
		cloudValue = JCloudData.GetInt("Highscore");
		if(cloudValue > value){
			Prefs.SetInt("Highscore", cloudValue);
		}

		value = Prefs.GetInt("BallsUnlocked");
		cloudValue = JCloudData.GetInt("BallsUnlocked");
		if( cloudValue > value){
			Prefs.SetInt("BallsUnlocked", cloudValue);
		}
		value = Prefs.GetInt("GiftsOpened");
		cloudValue = JCloudData.GetInt("GiftsOpened");
		if( cloudValue > value){
			Prefs.SetInt("GiftsOpened", cloudValue);
		}
		if(JCloudData.GetInt("AdsRemoved") == 1 ){ 
			Prefs.SetBool("AdsRemoved",true);
		}

		if(JCloudData.GetInt("likeForCoinsUsed") == 1 ){ 
			Prefs.SetBool("likeForCoinsUsed",true);
		}
		
	}
}
