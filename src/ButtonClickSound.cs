/*
 * Makes any Button it is attached to play the shared click sound on every click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour {

	Button btn;

	void Awake () {
		btn = GetComponent<Button>();
		btn.onClick.AddListener( ()=>{ClickSound(); });
	}

	void ClickSound () {
		AudioController.instance.PlayButtonClick();
	}

}
