/*
 * Wraps one UI panel. Awake caches its CanvasGroup and a hash of the object's name, which GUIs
 * compares against when it looks panels up by name. The cut methods set the active state and alpha
 * at once, while the fades drive alpha through a tween on the object, and FadeOut also schedules
 * Disable. StopAllFades cancels both, so a new transition is not undone by an older one. The
 * virtual button handlers each open a platform service and log an analytics design event.
 */
using UnityEngine;
using GameAnalyticsSDK;
using CodeStage.AntiCheat.ObscuredTypes;


public class GUIplansza : MonoBehaviour
{
	private int hashName;
	private CanvasGroup uiPanel;
	
	public void Awake()
	{
		uiPanel = GetComponent<CanvasGroup>();
		
		// Awake is public and GUIs also calls it, so the hash is taken again from the current name
		// each time it runs.
		hashName = gameObject.name.GetHashCode(); // tu sobie zachachujemy za kazdym razem wartosc zeby szybciej znajdowac
	}			
	
	public GUIplansza()
	{}
	
	public void SetAlpha(float value)
	{
		if(uiPanel)
		{
			uiPanel.alpha = value;
		}
	}
	
	public void CutIn()
	{
		gameObject.SetActive(true);
		
		if(uiPanel != null)
		{
			uiPanel.alpha = 1;
		}
		
			
	}

	public void CutOut()
	{
		gameObject.SetActive(false);
		
		if(uiPanel != null)
		{
			uiPanel.alpha = 0;
		}
	}
	
	public void Close()
	{
		CutOut();
	}
	
	/// <summary>
	/// Tween callback that writes alpha with no null check, so fading needs a CanvasGroup on the
	/// object.
	/// </summary>
	private void updateVal( float newVal)
	{
		uiPanel.alpha = newVal;
	}
	
	public void FadeOut( float duration)
	{
		// Cancelling first stops an earlier fade from writing alpha alongside this one.
		LeanTween.cancel( gameObject);
	
		// Disable runs by name after duration seconds, cancelling any leftover tween and
		// deactivating the panel.
		Invoke("Disable", duration);
		LeanTween.value( gameObject , updateVal, 1f, 0f ,  duration);
	
	}
	
	void Disable()
	{
		LeanTween.cancel( gameObject);
		gameObject.SetActive(false);
	}
	
	public  void  FadeIn(   float duration)
	{
		LeanTween.cancel( gameObject);
		LeanTween.value( gameObject , updateVal , 0f , 1f , duration);
		
	
	}
		
	public int GetHashName()
	{
		return hashName;
	}
	
	public void StopAllFades()
	{
		LeanTween.cancel(gameObject);
		CancelInvoke("Disable");
	}
	
	#region GUI methody/event funcs
	//Shared
	public virtual void ShareIOS(){
		ShareController.instance.ShareScore();
		GameAnalytics.NewDesignEvent ("Shared"); //analytics
		Debug.Log ("ShareIOS");
	}
	//Share IOS
	//Achievements
	public virtual void Trophy()
	{
		SocialController.GetInstance().ShowAchievements();
		Debug.Log ("Achievements");
		GameAnalytics.NewDesignEvent ("Achievements"); //analytics
	}
	//Achievements
	//Leaderboards
	public virtual void Leaderboards()
	{
		SocialController.GetInstance().ShowLeaderboard();
		Debug.Log ("Leaderboards");
		GameAnalytics.NewDesignEvent ("Leaderboards"); //analytics
	}
	//Leaderboards
	//Rate
	public virtual void Rate()
	{
		Debug.Log ("Rate");
		// RatePost runs a second later to store the flag and send Buttons to the Main and Game
		// Over panels.
		Invoke ("RatePost", 1f);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixbedor.doublejuggle");
		GameAnalytics.NewDesignEvent ("Rated"); //analytics
	}
	void RatePost () {
		ObscuredPrefs.SetBool("rateClicked", true);
		ObscuredPrefs.Save();
		GUIs.instance.Send("Buttons", new string[] { "Main", "Game Over"});
		
	}
	
	//Rate
	//NoAds
	public virtual void NoAds()
	{
		Debug.Log ("NoAds");
		UnibillIntegration.instance.PurchaseItem ("com.ixbedor.doublejuggle.removeads");
		GameAnalytics.NewDesignEvent ("ClickedNoAds");
	}
	//NoAds
	//Restore
	public virtual void Restore()
	{
		Debug.Log ("Restore");
		UnibillIntegration.instance.RestoreTransactions ();
		GameAnalytics.NewDesignEvent ("ClickedRestore");
	}
	//Restore
	//MoreGames
	public virtual void MoreGames()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=sylavan+games");
		Debug.Log ("MoreGames");
		GameAnalytics.NewDesignEvent ("MoreGames");
	}
	#endregion
}
