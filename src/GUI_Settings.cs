/*
 * Settings panel. Awake hides the cloud controls and centres restore horizontally. Each enable
 * hides the logo ball and particles, calls the cloud save and polls the login state every 0.5 s to
 * label the login button.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_Settings : GUIplansza {


	public Sprite audioOn;
	public Sprite audioOff;
	public Image audioImage;
	public GameObject googleButtons;
	[Header("To Adjust Google layout")]
	public GameObject cloud;
	public GameObject cloudTxt;
	public GameObject restore;
	public GameObject restoreTxt;
	public Text loginText;

	void Awake () {
		SetPlatformDependant();
	}

	void SetPlatformDependant () {
		googleButtons.SetActive(true);
		cloud.SetActive(false);
		cloudTxt.SetActive(false);
		restore.transform.localPosition = new Vector3(0, restore.transform.localPosition.y, 0);
		restoreTxt.transform.localPosition = new Vector3(0, restoreTxt.transform.localPosition.y, 0);
	}

	void OnEnable () {
		CheckAudioSettings();
		if(BallSpawner.instance.logoBall != null)
			BallSpawner.instance.logoBall.SetActive(false);
		BallSpawner.instance.particlesPhysics.gameObject.SetActive(false);
		CloudController.SaveProgress();
		InvokeRepeating("CheckLoginStatus",0, 0.5f);
	}

	public void CloseSettings() {
		GUIs.instance.SetActiveGUI("Settings", false, GUIs.Transition.Cut, 1);
		GUIs.instance.SetActiveGUI("Main",true, GUIs.Transition.Cut, 1);
		GameController.instance.GoToMainMenu();
	}

	/// <summary>
	/// Sprite reflects the stored muted flag.
	/// </summary>
	void CheckAudioSettings () {
		if(ObscuredPrefs.GetBool("muted")){
			audioImage.sprite = audioOff;
		}else{
			audioImage.sprite = audioOn;
		}
	}

	/// <summary>
	/// The sprite is picked from the flag's current value, so it shows the state being switched to.
	/// </summary>
	public void AudioToggle () {
		if(ObscuredPrefs.GetBool("muted")){
			audioImage.sprite = audioOn;
			AudioController.instance.Unmute();
		}else{
			audioImage.sprite = audioOff;
			AudioController.instance.Mute();
		}			
	}


	public void ButtonLogIn() {
		// The same button logs out when signed in and logs in otherwise.
		if(Social.localUser.authenticated == true){
			SocialController.GetInstance().LogOut();
		}else{
			SocialController.GetInstance().LogIn();
		}
	}
	
	public void ButtonLeaderboards() {
		SocialController.GetInstance().ShowLeaderboard();
	}
	
	public void ButtonAchievements() {
		SocialController.GetInstance().ShowAchievements();
	}

	public void ButtonCloudLoad () {
		CloudController.LoadProgress();
	}

	void CheckLoginStatus () {
		if(Social.localUser.authenticated == true){
			loginText.text = "LOG OUT";
		}else{
			loginText.text = "LOG IN";
		}
	}
}
