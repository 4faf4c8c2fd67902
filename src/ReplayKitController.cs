using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GameAnalyticsSDK;

/// <summary>
/// Holds the recording and sharing button references. Awake puts the newest instance in the static
/// field without checking for an existing one.
/// </summary>
public class ReplayKitController : MonoBehaviour {

    public static ReplayKitController instance;
    
    // Button for sharing
    public GameObject shareRecordingButton;
    
    // Button for starting or stopping the recording
    public GameObject startRecordingButton;
    
    // The icon that represents the starting and stopping of the recording
    public Image startRecordingIcon;
    
    // Sprite to indicate that the recording has started
    public Sprite recordingOnSprite;
    
    // Sprite to indicate that the recording has stopped
    public Sprite recordingOffSprite;

    private void Awake () {

        instance = this;

    }
}
