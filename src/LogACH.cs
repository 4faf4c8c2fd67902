/*
 * Mirrors every log message, with a timestamp, into an on-screen label and shows the frame rate
 * each frame. Switch toggles between the log panel and the FPS-only view, and Start leaves the log
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;



public class LogACH : MonoBehaviour
{
	public string text;
	public GameObject log;
	public Text logLabel, logBarLabel;
	public ScrollRect logScrollView;
	public Text fpsLabel;
	public bool isFPS;
	public fpsCounter fps_counter;
	
	void Awake ()
	{
		Application.RegisterLogCallback (HandleLog);
	}
	
	void Start ()
	{
		isFPS = false;
		Switch ();
	}
	void Update ()
	{
		fpsLabel.text = "FPS: " + fps_counter.fps.ToString ("f0");
	}
	void HandleLog (string logString, string stackTrace, LogType type)
	{
		DateTime time = DateTime.Now;
		
		text += "\n" + time.ToString ("hh:mm:ss ") + " - " + logString;
		
		// Only the last 5900 characters are shown; for example, a 7000-character text is displayed
		// from index 1100.
		int length = 5900;
		if (text.Length < length)
			length = text.Length;
		
		logLabel.text = text.Substring (text.Length - length);
	}
	public void Switch ()
	{
		if (isFPS) {
			Debug.Log ("Aktywuj Log");
			log.SetActive (true);
			isFPS = false;
		} else {
			Debug.Log ("Aktywuj FPS");
			log.SetActive (false);
			isFPS = true;
		}
	}
	
	public void SetTimeScale()
	{
	}

	public void OnDrag( PointerEventData eventData )
	{
		Debug.Log( "Drag");
		transform.position += (Vector3)eventData.delta;		
	}
	
}
