/*
 * Holds the preference key names plus string extension methods that read and write them through
 * ObscuredPrefs, so callers can write Prefs.GetInt("Diamonds") or Prefs.Diamonds.GetInt(). Data is
 * stored under the string values, so editing a value makes reads look at a different key than the
 * existing saved data.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Prefs 
{
	public const string TutorialPassed 			= "TutorialPassed";
	public const string GamesPlayed 			= "GamesPlayed";
	public const string LikeForCoinsUsed 		= "likeForCoinsUsed";
	public const string RateClicked 			= "rateClicked";
	public const string Muted 					= "muted";
	public const string AdsRemoved 				= "AdsRemoved";
	public const string Highscore 				= "Highscore";
	public const string Diamonds 				= "Diamonds";
	public const string CurrentBall 			= "CurrentBall";
	public const string FailedGames				= "FailedGames";
	public const string CanceledLogin			= "CanceledLogin";
	public const string BallsUnlocked 			= "BallsUnlocked";
	public const string GamesToVideo 			= "GamesToVideo";
	public const string GamesToInterstitial 	= "GamesToInterstitial";
	public const string GamesToLike 			= "GamesToLike";
	public const string NextGiftDate 			= "NextGiftDate";
	public const string LastGiftDate 			= "LastGiftDate";
	public const string GiftsOpened 			= "GiftsOpened";
	public const string AutoRecord 				= "AutoRecord";
	/// <summary>
	/// The stored text differs from the constant's name, and code that reads the key by its string
	/// must use the text.
	/// </summary>
	public const string UpdatePopupSeen			= "UpdatePopupSeenXMAS";
	/// <summary>
	/// Slot.cs uses the literal "BoughtBall60" directly, so this value and those literals must stay
	/// identical.
	/// </summary>
	public const string IAPBallPurchased		= "BoughtBall60";
	public const string VisitedShopAfterUpdate = "VisistedShopAfterUpdateXMAS";
	public const string WasLastVideoGame 		= "WasLastVideoGame";

	public static void AddInt (this string name, int value) {
		// Read-modify-write: adds value to the stored int, and a negative value subtracts. For
		// example, 10 with -3 leaves 7.
		ObscuredPrefs.SetInt (name, ObscuredPrefs.GetInt (name) + value);
	}

	public static int GetInt (this string name) {
		return ObscuredPrefs.GetInt (name);
	}

	public static string GetString (this string name)
	{
		return ObscuredPrefs.GetString(name);
	}

	public static bool GetBool (this string name)
	{
		return ObscuredPrefs.GetBool(name);
	}

	public static void SetInt (this string name, int value) {
		ObscuredPrefs.SetInt (name, value);
	}

	public static void SetBool (this string name, bool value)
	{
		ObscuredPrefs.SetBool(name, value);
	}
}
