/*
 * Main menu panel. When enabled it brings back the play button and the logo ball and makes the
 * menu buttons interactable. It also makes the shop button blink when some unbought ball is
 * affordable, and holds debug helpers that add diamonds or wipe saved data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_Main : GUIplansza {

	public GameObject play;
	public List<Button> buttons;
	public BlinkingButton shopBlink;
	public GameObject replayKitButton;

	void Awake () {
		replayKitButton.SetActive(false);
	}
	// Use this for initialization
	void OnEnable () {
		play.SetActive(true);

		if(BallSpawner.instance.logoBall != null)
			BallSpawner.instance.logoBall.SetActive(true);

		ButtonsSetActive(true);
		CheckBlinkingButton();
	}

	void CheckBlinkingButton () {
		// The Shop panel is switched on and straight back off before CanAffordBall reads
		// GUI_Shop.instance.
		GUIs.instance.SetActiveGUI("Shop",true,GUIs.Transition.Cut,1f);
		GUIs.instance.SetActiveGUI("Shop",false,GUIs.Transition.Cut,1f);
		if(CanAffordBall()){
			shopBlink.isBlinking = true;
		}else{
			shopBlink.isBlinking = false;
		}
	}

	/// <summary>
	/// Returns true at the first unbought ball whose price is covered and isn't exactly 1000. With
	/// 500 diamonds and prices 0 (bought), 200 and 1000, it returns true at index 1.
	/// </summary>
	bool CanAffordBall () {
		for(int i = 0; i<GUI_Shop.instance.prices.Length; i++){
			if(!ObscuredPrefs.GetBool("BoughtBall" + i)){
				if(Prefs.GetInt("Diamonds") >= GUI_Shop.instance.prices[i]){
					if(GUI_Shop.instance.prices[i] != 1000){
						return true;
					}
				}
			}
		}
		return false;
	}

	public void GoToSettings () {
		GUIs.instance.SetActiveGUI("Settings", true, GUIs.Transition.Cut, 1);
		GUIs.instance.SetActiveGUI("Main", false, GUIs.Transition.Cut, 1);
	}

	public void Play() {
		// The play button is hidden before the game starts.
		play.SetActive(false);
		GameController.instance.StartGame();
	}

	public void ButtonsSetActive (bool czy) {
		foreach(Button button in buttons){
			button.interactable = czy;
		}
	}

	public void GoToShop() {
		if(BallSpawner.instance.logoBall != null )
			BallSpawner.instance.logoBall.SetActive(false);
		GUIs.instance.SetActiveGUI("Shop", true, GUIs.Transition.Cut, 1);
		GUIs.instance.SetActiveGUI("Main", false, GUIs.Transition.Cut, 1);

	}

	public void AddDiamonds(){
		Prefs.AddInt("Diamonds", 1000);
		GUI_Diamonds.instance.UpdateDiamondsText();
	}

	public void DebugReset(){
		PlayerPrefs.DeleteAll();
		ObscuredPrefs.DeleteAll();
		Unibiller.clearTransactions();
	}

	public void ButtonReplayKit(){

	}
}
