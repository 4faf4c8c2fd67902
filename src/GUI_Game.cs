/*
 * Keeps exactly one level object active. On even GamesPlayed counts, SetTheme moves to the next
 * level in the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUI_Game : GUIplansza {

	public List<GameObject> levels;
	public GameObject currentLevel;
	public Text timer;
	public Text scoreText;

	public void Start() {
		foreach(GameObject level in levels){
			level.SetActive(false);
		}
		currentLevel.SetActive(true);
	}

	public void SetTheme(){
		Debug.Log(ObscuredPrefs.GetInt("GamesPlayed"));
		if(ObscuredPrefs.GetInt("GamesPlayed")%2 == 0){
			Debug.Log("SetTheme");
			currentLevel.SetActive(false);
			// The current index is passed through Increment with levels.Count-1 as its bound;
			// currentLevel must be in levels or IndexOf gives -1.
			currentLevel = levels[levels.IndexOf(currentLevel).Increment(levels.Count-1)];
			currentLevel.SetActive(true);
			Debug.Log(currentLevel.name);
		}
	}
	
	void updateScoreColorCallback(Color val)
	{
		// Copies only RGB; this Color constructor sets alpha to 1.
		scoreText.color = new Color(val.r, val.g,val.b);
	}
	

}
