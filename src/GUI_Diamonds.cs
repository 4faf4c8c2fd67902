/*
 * Shows the stored diamond count, shifts the strip to fit its digit count, and fades the
 * CanvasGroup in or out over fadeTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Diamonds : MonoBehaviour {


	public static GUI_Diamonds instance;

	public float fadeTime = 0.5f;
	public Text diamondsText;
	public RectTransform stripTransform;
	CanvasGroup canvasGroup;
	bool fadingIn;
	bool fadingOut;
	float fadeTimer;

	void Awake(){
		instance = this;
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void Start () {
	 	UpdateDiamondsText();
	}

	/// <summary>
	/// ShowDiamonds and HideDiamonds keep at most one fade flag set. The timer keeps running after
	/// a fade ends, but Lerp clamps, so alpha holds its end value.
	/// </summary>
	void Update () {
		if(fadingIn){
			fadeTimer += Time.deltaTime;
			FadeIn();
		}
		
		if(fadingOut){
			fadeTimer += Time.deltaTime;
			FadeOut();
		}
	}

	void FadeIn () { 
		canvasGroup.alpha = Mathf.Lerp(0, 1, fadeTimer/fadeTime);

	}

	void FadeOut () {
		canvasGroup.alpha = Mathf.Lerp(1, 0, fadeTimer/fadeTime);
	}

	public void HideDiamonds(){
		fadeTimer = 0;
		fadingIn = false;
		fadingOut = true;
	}

	public void ShowDiamonds(){
		fadeTimer = 0;
		fadingOut = false;
		fadingIn = true;
	}

	public void UpdateDiamondsText () {

		int number = Prefs.GetInt("Diamonds");
		diamondsText.text = number.ToString();

		// For example, 250 has three digits and gives x 62. At 1,000,000 or above no branch
		// matches and the strip keeps its old position.
		if(number < 10){
			stripTransform.anchoredPosition = new Vector2(128, stripTransform.anchoredPosition.y);
		}else if(number < 100){
			stripTransform.anchoredPosition = new Vector2(96, stripTransform.anchoredPosition.y);
		}else if(number < 1000){
			stripTransform.anchoredPosition = new Vector2(62, stripTransform.anchoredPosition.y);
		}else if(number < 10000){
			stripTransform.anchoredPosition = new Vector2(35, stripTransform.anchoredPosition.y);
		}else if(number < 100000){
			stripTransform.anchoredPosition = new Vector2(-5, stripTransform.anchoredPosition.y);
		}else if(number < 1000000){
			stripTransform.anchoredPosition = new Vector2(-35, stripTransform.anchoredPosition.y);
		}
	}
}
