/*
 * Animates turning a score into diamonds one point at a time, chaining the steps with Invoke. Each
 * step spawns a flying diamond and lowers the score text by one, and after the flight time the
 * diamond text rises by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreToDiamonds : MonoBehaviour {

	public GameObject 	floatingDiamond;
	public Text 		scoreText;
	public Transform	diamondsIcon;
	public Text 		diamondsText;

	private int amount;
	private float flightTime = 0.5f;
	private float timeToFinish = 1.5f;

	public void TranslatePointsToDiamonds (int _amount) {
		if (_amount > 0) {

			amount = _amount;
			// Spreads the whole run over timeToFinish. For example, 3 points give a 0.5 s flight
			// each.
			flightTime = timeToFinish / amount;
			Debug.Log ("Translating points to diamonds: " + _amount);

			Debug.Log ("With Speed: " + flightTime);
			TranslateOnePoint ();
		}
	}

	void TranslateOnePoint () {
		// Decremented before the check, so an amount of 3 spawns diamonds at 2, 1 and 0, then
		// stops at -1.
		amount--;

		if (amount >= 0) {
			GameObject _floatingDiamond = Instantiate (floatingDiamond);
			_floatingDiamond.transform.SetParent (gameObject.transform);
			_floatingDiamond.transform.position = scoreText.transform.position;
			_floatingDiamond.transform.localScale = Vector3.one;

			_floatingDiamond.GetComponent<FloatingDiamond>().EngageFlightMode(scoreText.transform.position, diamondsIcon.transform.position, flightTime);
			// Both texts are parsed as ints, so they must hold plain numbers.
			scoreText.text = (int.Parse (scoreText.text) - 1).ToString ();

			Invoke ("AddDiamond", flightTime);
			Invoke ("TranslateOnePoint", flightTime);

		} else {
			Debug.Log ("Translation finished");
		}


	}

	private void AddDiamond () {
		AudioController.instance.Play("diamond", 0.4f, 1+(1f/(amount+1)));
		diamondsText.text = (int.Parse (diamondsText.text) + 1).ToString ();
	}
}
