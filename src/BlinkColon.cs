/*
 * Shows the attached Text during even whole seconds of game time and hides it during odd ones, so
 * it blinks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkColon : MonoBehaviour {

	Text colon;
	float timer;

	void Awake(){
		colon = GetComponent<Text>();
	}

	void Update () {
		if(Mathf.FloorToInt(Time.time)%2 == 0){
			colon.enabled = true;
		}else{
			colon.enabled = false;
		}
	}
}
