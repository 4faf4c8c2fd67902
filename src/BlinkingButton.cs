/*
 * While isBlinking is set, alternates the image between blinkColor and white; otherwise it holds
 * the image white.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkingButton : MonoBehaviour {

	public float blinkSpeed = 2f;
	public bool isBlinking;
	public Color blinkColor;
	Image targetImage;
	float timer;

	void Awake () {
		targetImage = GetComponent<Image>();
	}

	void Update () {
		if(isBlinking){
			timer += Time.deltaTime;

			// With blinkSpeed 2, the colour flips every 0.5 s; timer keeps its value when blinking
			// stops.
			if(Mathf.FloorToInt(timer * blinkSpeed)%2 == 0){
				targetImage.color = blinkColor;
			}else{
				targetImage.color = Color.white;
			}
		}else{
			targetImage.color = Color.white;
		}
	}
}
