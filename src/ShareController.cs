/*
 * Shares the current score on Android. ShareScore formats the message, and a coroutine saves the
 * rendered screen as a PNG under persistentDataPath. ShareScreenshot then sends that file and the
 * text through an Android send intent wrapped in a chooser. Fields carry the text and file path
 * between these steps, so the file is written before the intent is built.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

using GameAnalyticsSDK;


public class ShareController : MonoBehaviour {

    public static ShareController instance;

    int score;
    byte[] imgBytes;
    uint imgLength;

    string destination;
    string textForSharing = "What a game! I just scored {0} in DOUBLE JUGGLE! Can you beat that?";
    string shareTextTemplate = "What a game! I just scored {0} in DOUBLE JUGGLE! Can you beat that?";
    string subjectTitle = "Double Juggle!";

    void Awake()
    {
        instance = this;
    }

    void Start () {
	
	}

    public void ShareScore()
    {
        score = GameController.instance.GetScore();
        // The template's {0} is replaced by the score, so 42 gives "...I just scored 42 in...".
        textForSharing = String.Format(shareTextTemplate, score);
        StartCoroutine(takeScreenshot());
    }

    IEnumerator takeScreenshot()
    {
        // Waiting for the end of the frame lets ReadPixels copy the finished frame rather than a
        // partly drawn one.
        yield return new WaitForEndOfFrame();

        var screenshot = new Texture2D(Screen.width, Screen.height);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();

        imgBytes = screenshot.EncodeToPNG();
        // The texture is freed once the PNG bytes are held.
        Destroy(screenshot);
        imgLength = (uint)imgBytes.Length;
        // To avoid overlap of image data
        destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, imgBytes);

        Debug.Log("Saved screenshot");
        print(destination);

        ShareScreenshot();
    }

    void ShareScreenshot()
    {
        // In the editor nothing is shared, but the screenshot is still saved.
        if (!Application.isEditor)
        {
            //Create intent for action send
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            //Create java class file object
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            //put extra image file path and string in the intent object
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), textForSharing);
            // The subject is a literal here, not subjectTitle.
            intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Double Juggle!!");
            //set the type of file 
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // option for the chooser dialog  
            string subject = "SHARE IT!";

            // Create intent to show chooser  
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);

            // Starts the chooser from Unity's current Android activity.
            currentActivity.Call("startActivity", chooser);
        }
    }    
}
