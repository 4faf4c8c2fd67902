using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of panels matched by name hash. The instance is found lazily with FindObjectOfType and
/// is null if none is in the scene.
/// </summary>
public class GUIs : MonoBehaviour {

	private static GUIs _instance;
	public static GUIs instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType<GUIs>();
			
			}
			return _instance;
		}
	}
	
	public enum Transition{ Fade=0 , Cut, Zoom}; // jaki rodzaj animacji ma byc wykonany
	
	
	public List<GUIplansza> guis;
	
	
	private List<int> hashNames; // tu mam szybkie odniesienia do hashNames gui plansz zeby wyszukiwac szybciej
	
	void Awake()
	{
		// guis must be complete after this call. hashNames is built from it in order, and lookups
		// rely on hashNames[i] matching guis[i].
		ExtensionsGeneric<GUIplansza>.AddChilds(guis, transform.gameObject, false);
		
		hashNames = new List<int>();
		
		foreach(GUIplansza g in guis )
		{
			// Called here so each hash is ready now rather than whenever Unity wakes the panel.
			g.Awake();
			
			hashNames.Add( g.GetHashName() );
		}
	}
	
	void Start()
	{
		// Runs in Start, after every Awake has filled hashNames.
		TurnOffAll(); // zeby na poczatku wszystko bylo zgaszone
	}
	
	/// <summary>
	/// Sets the active GU.
	/// </summary>
	/// <returns>The active GU.</returns>
	/// <param name="n">name plansza</param>
	/// <param name="czy">czy ma zostac ustawiona</param>
	/// <param name="effect">Domyslenie fade, mozna cut albo zoom</param>
	/// <param name="duration">czas waningu</param>
	public GUIplansza SetActiveGUI(string n, bool czy , Transition effect= Transition.Fade, float duration = 1f)
	{
		// The first panel whose name hash equals this one wins. An unknown name logs an error and
		// returns null.
		int j = n.GetHashCode(); // zmienna pomocnicza jak szybko tego wczesniej nie znalezlismy
		
		for(int i=0; i<guis.Count; i++)
		{
			if(hashNames[i] ==j)
			{
				if(czy) // mamy aktywowac
				{
					if(!guis[i].gameObject.activeSelf) // mamy aktywować, a to jest juz automatycznie aktywowane
					{
						guis[i].gameObject.SetActive(czy);						
									
					}
					
					// Stops any running fade-out, its tween and its pending Disable, so it no
					// longer acts against the new transition.
					guis[i].StopAllFades();
					
					if(effect==Transition.Fade) // w wariancie fade zawsze najpierw wylaczmy a potem wlaczamy
					{
						guis[i].FadeIn(duration);
					}
					
					if(effect==Transition.Cut)
					{
						guis[i].CutIn();
					}
					
					if(effect==Transition.Zoom)
					{
						
					}
					
					
					
						
				}else  // mamy deaktywować
				{
					// Hiding an already inactive panel does nothing, but the panel is still
					// returned.
					if(guis[i].gameObject.activeSelf) // mamy wyłączyc,a  to jest wlaczone
					{
						guis[i].StopAllFades();
						
						if(effect==Transition.Fade) // w wariancie fade zawsze najpierw wylaczmy a potem wlaczamy
						{
							guis[i].FadeOut(duration);
						}
					
						
						if(effect==Transition.Cut)
						{
							guis[i].CutOut();
						}
		
					}
					
				}
				return guis[i];
				
			}
		}
		
		Debug.LogError("Nie znaleziono gui o nazwie "+n, gameObject );
		return null;
	}
	
	public void TurnOffAll()
	{
		foreach(GUIplansza g in guis )
		{
					// Alpha is zeroed on every panel, active or not, so each starts hidden.
					g.SetAlpha(0f);
			if(g.gameObject.activeSelf)
			{
				
					
					g.gameObject.SetActive(false);
			}
		}
	}
	
	public void TurnOffAllFade(float duration)
	{
		foreach(GUIplansza g in guis )
		{
			if(g.gameObject.activeSelf)
			{				
				g.FadeOut(duration);
			}
		}
	}
	
	public bool isActiveGUI(string n)
	{
		int j = n.GetHashCode(); // zmienna pomocnicza jak szybko tego wczesniej nie znalezlismy
		
		for(int i=0; i<guis.Count; i++)
		{
			if(hashNames[i] ==j)
			{
					// activeInHierarchy is used, so a panel under an inactive parent counts as not
					// active.
					if(guis[i].gameObject.activeInHierarchy)
					{
						return true;
						 
					}else
					{
						return false;
					}
				
			}
		}
		
		Debug.LogError("Nie znaleziono gui o nazwie "+n);
		return false;
	}
	
	public GameObject Get(string n)
	{
		int j = n.GetHashCode(); // zmienna pomocnicza jak szybko tego wczesniej nie znalezlismy
		
		for(int i=0; i<guis.Count; i++)
		{
			if(hashNames[i] ==j)
			{
				return guis[i].gameObject ;
			}
		}
		
		Debug.LogError("Nie znaleziono gui o nazwie "+n);
		return null;
	}
	
	/// <summary>
	/// Unknown names are logged by Get and skipped, and inactive panels are skipped. SendMessage
	/// with default options logs an error if the panel has no matching method.
	/// </summary>
	public void Send( string message ,  string[] receivers)
	{
		foreach(string item in receivers)
		{
			GameObject h = Get(item);
			
			if( h!= null && h.activeInHierarchy)
			{				
				h.SendMessage(message);				
			}			 			
		}
	}
	
	public void Send( string message ,  string receiver)
	{
		Send( message,  new string []{receiver});
	}
}
