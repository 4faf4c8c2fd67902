/*
 * Game-over panel. On enable it hides the in-game score, then saves a new highscore if the run
 * beat it, before achievements and leaderboards are pushed. It also shows a diamond bonus and lays
 * out the optional buttons around a radial layout.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_GameOver : GUIplansza {

	public Image background;
	public Text score;
	public Text highscore;
	public Text highscoreSubtext;
	public Text newBest;
	public Text bonusDiamondsText;
	public RadialLayout radialLayout;
	public MiddleButtonController middleButtonController;
	public GameObject replayKitShare;

	[Header("Buttony")]
	public GameObject buttonsGO;
	public Button buttonNoAds;
	public Button buttonShareIOS;
	public Button buttonRate;
	public Button buttonAchievements;
	public GameObject playButton;

	
	void OnEnable () {
		
		GameController.instance.guiGame.scoreText.gameObject.SetActive(false);
		int scoreGUIvalue = GameController.instance.GetScore();

		// A tie does not count as a new best.
		if(scoreGUIvalue > Prefs.GetInt("Highscore")){
			Prefs.SetInt("Highscore", scoreGUIvalue);
			newBest.gameObject.SetActive(true);
			highscoreSubtext.gameObject.SetActive(false);
		}else{
			newBest.gameObject.SetActive(false);
			highscoreSubtext.gameObject.SetActive(true);
		}			

		score.text = scoreGUIvalue.ToString();
		highscore.text = Prefs.GetInt("Highscore").ToString();

		SocialController.GetInstance().UpdateAchievements();
		SocialController.GetInstance().UpdateLeaderboards();

		if(scoreGUIvalue > 0 ){
			bonusDiamondsText.transform.parent.gameObject.SetActive(true);
			// Ball 60 doubles the bonus: a score of 7 shows "BONUS! +14".
			if(ObscuredPrefs.GetInt("CurrentBall") == 60){
				bonusDiamondsText.text = "BONUS! +" + scoreGUIvalue*2;
			}else{
				bonusDiamondsText.text = "BONUS! +" + scoreGUIvalue;
			}
		}else{
			bonusDiamondsText.transform.parent.gameObject.SetActive(false);
		}
		Buttons();
		replayKitShare.SetActive(false);
	}

	
	public void GoToSettings () {
		Debug.Log("GoToSettings");
		GUIs.instance.SetActiveGUI("Game Over", false, GUIs.Transition.Cut, 1);
		GUIs.instance.SetActiveGUI("Settings", true, GUIs.Transition.Cut, 1);
	}

	public void Buttons () {

		LayoutButtonSetActive(buttonNoAds, !ObscuredPrefs.GetBool("AdsRemoved"));
		LayoutButtonSetActive(buttonRate, !ObscuredPrefs.GetBool("rateClicked"));
		buttonShareIOS.gameObject.SetActive(true);
		// Share and achievements are always parented under buttonsGO, so childCount is at least 2
		// and the division below is safe.
		buttonShareIOS.transform.SetParent(buttonsGO.transform);

		LayoutButtonSetActive(buttonAchievements, true);

		// Spreads n buttons evenly: 4 children give 270°, that is 90° apart.
		radialLayout.MaxAngle = 360f - 360f/buttonsGO.transform.childCount;
	}

	/// <summary>
	/// Hidden buttons are moved out of buttonsGO so they don't count in childCount.
	/// </summary>
	public void LayoutButtonSetActive(Button button, bool czy){
		if(czy){
			button.gameObject.SetActive(true);
			button.transform.SetParent(buttonsGO.transform);
		}else{ 
			button.gameObject.SetActive(false);
			button.transform.SetParent(gameObject.transform);
		}
	}
	
	public void RewardedVideoButton () {
		AdsController.instance.ShowRewardedVideo();
	}

	public void ButtonReplayKitShare () {

	}
}
