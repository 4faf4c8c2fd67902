/*
 * Ball shop. Awake creates one slot per ball sprite except index 60, sets its price and bought
 * state, and selects the slot of the current ball. Each enable recentres the scroll on that slot
 * after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_Shop : GUIplansza {

	public static GUI_Shop instance;
	public List<Sprite> balls;
	public List<Color> trailColors;
	public int[] prices;

	public GameObject slotWzor;
	public ObjectPool slotsPool;
	public Text diamondsText;
	public Animator diamondAnimator;
	public Slot currentSlot;
	public ScrollRect scroll;
	public GameObject iapBallPopup;
	public RectTransform scrollTarget;

	void Awake () {
		Debug.Log("SHOP AWAKE!");
		instance = this;

		// One fewer slot than sprites, because index 60 is skipped. For example, 72 sprites give
		// 71 slots.
		slotsPool = new ObjectPool( slotWzor, balls.Count - 1, false);

		if(ObscuredPrefs.HasKey("CurrentBall")){
			BallSpawner.instance.ballImageNr = Prefs.GetInt("CurrentBall"); // kiedy wylaczoen byl shop pamietal biezacy skin
		}else{
		 	BallSpawner.instance.ballImageNr = 0;
		}

		// prices must have at least balls.Count entries.
		for(int i = 0; i < balls.Count; i++){
			if(i== 60) continue;
			GameObject go = slotsPool.GetObject();
			Slot s = go.GetComponent<Slot>();
			s.image.sprite = balls[i];
			s.price = prices[i];
			if(i == 60 && ObscuredPrefs.GetBool("BoughtBall60")){   // inna bo to ball od likea
				s.MakeBought();
			}else{
				s.MakeNotBought();
			}
			if(ObscuredPrefs.GetBool("BoughtBall"+i)){
				s.MakeBought();
			}else{
				s.MakeNotBought();
			}
			
			// currentSlot stays unset if the current ball is 60, and OnEnable dereferences it.
			if(i == BallSpawner.instance.ballImageNr){
				currentSlot = s;
				s.SelectThisSlot(i,true);
			}else{
				
			}
		}
		slotWzor.SetActive(false);

	}
	void OnEnable () {
		Debug.Log("SHOP ON ENABLE!");
		Debug.Log("currentSlot="+ currentSlot, currentSlot.gameObject);
		// Centring is deferred by 0.1 s instead of running inside OnEnable.
		Invoke ("CenterOnItem", 0.1f); 

	}

	void CenterOnItem (){
		scroll.GetComponent<ScrollRectEnsureVisible>().CenterOnItem(currentSlot.GetComponent<RectTransform>());
	}

	public void CloseShop()
	{
		GUIs.instance.SetActiveGUI("Shop",false, GUIs.Transition.Cut, 1);
		GUIs.instance.SetActiveGUI("Main",true, GUIs.Transition.Cut, 1);
		GameController.instance.GoToMainMenu();
	}

	public void ShowIAPBallPopup () {
		iapBallPopup.SetActive(true);
	}

	public void HideIAPBallPopup () {
		iapBallPopup.SetActive(false);
	}

	public void PurchaseIAPBall() {
		UnibillIntegration.instance.PurchaseItem("com.example.doublejuggle.ball");
	}


	/// <summary>
	/// Reorders only the sprites; prices and trailColors are paired with balls by index and are not
	/// reordered here.
	/// </summary>
	[ContextMenu("Sort Sprites by Name")]
	void DoSortFrames(){
		balls.Sort(new SpritesComparer());
	}

	public class SpritesComparer : IComparer<Sprite>{
		public int Compare (Sprite x, Sprite y) {
			return string.Compare(x.name, y.name);
		}
	}


}
