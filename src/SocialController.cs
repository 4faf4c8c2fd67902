using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialController : MonoBehaviour {

	private static SocialController instance;

	private const string LEADERBOARD_ID_BEST			= "LEADERBOARD_ID_PLACEHOLDER";

	private const string ACHIEVEMENT_50			= "ACHIEVEMENT_ID_50_PLACEHOLDER";
	private const string ACHIEVEMENT_100			= "ACHIEVEMENT_ID_100_PLACEHOLDER";
	private const string ACHIEVEMENT_250		= "ACHIEVEMENT_ID_250_PLACEHOLDER";

	private const string ACHIEVEMENT_BALLS_5	= "ACHIEVEMENT_ID_BALLS_5_PLACEHOLDER";
	private const string ACHIEVEMENT_BALLS_10	= "ACHIEVEMENT_ID_BALLS_10_PLACEHOLDER";
	private const string ACHIEVEMENT_BALLS_20 	= "ACHIEVEMENT_ID_BALLS_20_PLACEHOLDER";

	void Awake () {

		if (SocialController.instance != null)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			instance = this; 	// INSTANCE A SINGLETON
			DontDestroyOnLoad(gameObject);
		}

		PlayGamesPlatform.Activate ();

		#if UNITY_ANDROID
		if (!Social.localUser.authenticated && !ObscuredPrefs.GetBool("CanceledLogin")) {
			Auth ();
		}
		#endif

	}

	private void Auth () {
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				ObscuredPrefs.SetBool("CanceledLogin", false);
			} else {
				Debug.Log ("You've failed to log in");
				ShowNativeAuthError ();
				ObscuredPrefs.SetBool("CanceledLogin", true);
			}
		});
	}

	private void ShowNativeAuthError () {
		UnityAndroidExtras.instance.makeToast(
			"Failed to sign in. Please check your network connection and try again", 1);
	}

	public void UpdateLeaderboards () {
		if (Social.localUser.authenticated) {
			Debug.Log ("Reporting scores to leaderboard");
			if (Prefs.GetInt ("Highscore") > 0) {
				ReportScore (Prefs.GetInt ("Highscore"), LEADERBOARD_ID_BEST);
			}
		} else {
			Debug.Log ("Cannot report score to leaderboard. User not authenticated");
		}
	}

	public void UpdateAchievements () {
		if (Social.localUser.authenticated) {
			int score = Prefs.GetInt ("Highscore");
			int ballsUnlocked = Prefs.GetInt ("BallsUnlocked");

			if (score >= 50) {
				UnlockAchievement (ACHIEVEMENT_50);
			}
			if (score >= 100) {
				UnlockAchievement (ACHIEVEMENT_100);
			}
			if (score >= 250) {
				UnlockAchievement (ACHIEVEMENT_250);
			}

			if (ballsUnlocked >= 5) {
				UnlockAchievement (ACHIEVEMENT_BALLS_5);
			}
			if (ballsUnlocked >= 10) {
				UnlockAchievement (ACHIEVEMENT_BALLS_10);
			}
			if (ballsUnlocked >= 20) {
				UnlockAchievement (ACHIEVEMENT_BALLS_20);
			}
		}
	}
	public void UnlockAchievement (string achievementID) {

		Social.ReportProgress(achievementID, 100.0f, (bool result) => {
			if (result) {
				Debug.Log ("Successfully reported achievement progress " + achievementID);
			} else {
				Debug.Log ("Failed to report achievement "+achievementID);
			}
		});
	}

	public void ReportScore (long score, string leaderboardID) {
		try
		{
			Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
			Social.ReportScore (score, leaderboardID, success => {
				Debug.Log(success ? "Reported score successfully" : "Failed to report score" );

				Debug.Log("Reported Score: " + score);
			});
		}
		catch
		{
			Debug.LogWarning("Something may have gone wrong with Reporting Score");
		}
	}

	public void ShowLeaderboard () {
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (LEADERBOARD_ID_BEST);
		} else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (LEADERBOARD_ID_BEST);
				} else {
					ShowNativeAuthError ();
				}
			});
		}
	}

	public void ShowAchievements () {
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).ShowAchievementsUI ();
		} else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					((PlayGamesPlatform)Social.Active).ShowAchievementsUI ();
				} else {
					ShowNativeAuthError ();
				}
			});
		}
	}

	public void LogIn() {
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log ("You've logged in");
			} else {
				Debug.Log ("You've failed to log in");
				ShowNativeAuthError ();
			}
		});
	}

	public void LogOut() {
		PlayGamesPlatform.Instance.SignOut ();
	}

	public static SocialController GetInstance() {
		return instance;
	}
}
