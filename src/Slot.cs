/*
 * Represents one ball in the shop: it shows whether the ball is owned, and Select either buys it
 * with diamonds, opens the IAP popup, or makes it the current ball. Ownership is stored in
 * ObscuredPrefs keys "BoughtBall" plus the slot index, with the IAP ball on "BoughtBall60".
 * Selecting updates the shop's currentSlot, BallSpawner and the CurrentBall pref.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;

public class Slot: MonoBehaviour {

	public GameObject ball;
	public Image image;
	public GameObject priceGO;
	public GameObject stroke;
	public int price;
	public Text priceText;

	public bool isIAPBall = false;

	public GameObject ballParticles;
	public GameObject iapBallPopup;

	private void OnEnable () {
		if (isIAPBall) {
			if (ObscuredPrefs.GetBool("BoughtBall60")) {
				priceGO.SetActive (false);
				ball.SetActive (true);
				// Half alpha marks an owned ball, as in MakeBought and SelectThisSlot.
				GetComponent<Image>().color = new Color (1, 1, 1, 0.5f);
			} else {
				priceGO.SetActive (true);
				ball.SetActive (false);
				GetComponent<Image>().color = new Color (1, 1, 1, 1f);
			}
		}
        // Runs on every enable, for paid and free slots alike.
        CloudController.SaveProgress();
	}


	private void Start () {
		SetPriceText ();
	}

	private void SetPriceText () {
		if (isIAPBall) {
			priceText.text = UnibillIntegration.ballPrice;
		} else {
			priceText.text = price.ToString();
		}
	}

	private void Update () {
		CheckBallParticles ();
	}

	private void CheckBallParticles () {
		if (isIAPBall) {
			// Particles show only while the IAP popup is closed.
			if (iapBallPopup.activeSelf) {
				ballParticles.SetActive (false);
			} else {
				ballParticles.SetActive (true);
			}
		}
	}

	public void Select () {
		// The slot number is the sprite's index in the shop's ball list. If the sprite is absent
		// it is -1, which SelectThisSlot treats as ball 60.
		int slot = GameController.instance.guiShop.balls.IndexOf(image.sprite);

		if (isIAPBall) {
			if (!ObscuredPrefs.GetBool("BoughtBall60")) {
				GUI_Shop.instance.ShowIAPBallPopup();
				AudioController.instance.Play("bounce_60", 1f, 1f);
			} else {
				SelectThisSlot (slot);
				GUI_Shop.instance.CloseShop ();
				GameAnalytics.NewDesignEvent("ChangedBall");
			}
		} else {
			if (!ObscuredPrefs.GetBool ("BoughtBall" + slot)) {
				// With too few diamonds nothing happens. After a purchase the ball is selected but
				// the shop stays open, unlike when an owned ball is chosen.
				if (Prefs.GetInt ("Diamonds") >= price) {

					Prefs.AddInt ("Diamonds", -price);
					GUI_Diamonds.instance.UpdateDiamondsText ();
					ObscuredPrefs.SetBool ("BoughtBall" + slot, true);
					IncrementBallsUnlocked ();
					GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
					SelectThisSlot (slot);
					GameAnalytics.NewDesignEvent("UnlockedNewBall");

				}
			} else {
				SelectThisSlot (slot);
				GUI_Shop.instance.CloseShop ();
				GameAnalytics.NewDesignEvent("ChangedBall");

			}
		}	
	}

	public void IncrementBallsUnlocked () {
		// Starting from zero, the first unlock adds 2, so the counter goes 0, 2, 3 and so on.
		if (Prefs.GetInt ("BallsUnlocked") == 0) {
			Prefs.AddInt ("BallsUnlocked", 1);
		}
		Prefs.AddInt ("BallsUnlocked", 1);
		GameAnalytics.NewDesignEvent ("BallsUnlocked_" + Prefs.GetInt ("BallsUnlocked").ToString());
	}

	public void SelectThisSlot (int nr, bool skipSound = false) {
		// Cancels pending invokes on the previously selected slot and hides its stroke before this
		// slot replaces it as currentSlot.
		GameController.instance.guiShop.currentSlot.CancelInvoke ();
		GameController.instance.guiShop.currentSlot.stroke.SetActive (false);
		GameController.instance.guiShop.currentSlot = this;

		ball.SetActive (true);
		priceGO.SetActive (false);
		stroke.SetActive (true);
		image.gameObject.SetActive (true);
		GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);


		// -1 maps to ball 60 for the sprite swap, the pref and the sound name.
		if (nr == -1) {
			Prefs.SetInt ("CurrentBall", 60);
			BallSpawner.instance.SwitchSpritesOfThePool (image.sprite, 60);
			BallSpawner.instance.ballImageNr = 60;
			Prefs.SetInt("CurrentBall", 60);
			if (!skipSound) {
				AudioController.instance.Play ("bounce_60", 1f, 1f);
			}
		} else {
			Prefs.SetInt ("CurrentBall", BallSpawner.instance.ballImageNr);
			BallSpawner.instance.SwitchSpritesOfThePool(image.sprite, nr);
			BallSpawner.instance.ballImageNr = nr;
			Prefs.SetInt ("CurrentBall", nr);
			if (!skipSound) {
				AudioController.instance.Play ("bounce_" + nr, 1f, 1f);
			}
		}
	}

	public void MakeBought () {
		priceGO.SetActive (false);
		ball.SetActive (true);
		GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
	}

	public void MakeNotBought () {
		priceGO.SetActive (true);
		ball.SetActive (false);
	}

	private void OnDisable () {
		CancelInvoke ();
	}
}
