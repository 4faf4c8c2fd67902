/*
 * Builds and schedules local notifications through ELANNotification, each with a random text from
 * notificationTexts. Unless the NotificationsDisabled flag is set, RemoveAndSend cancels existing
 * notifications and schedules one six hours ahead. SendGiftNotification schedules one after a
 * given number of minutes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class NotificationsController : MonoBehaviour
{
    public static NotificationsController instance;

    public string[] notificationTexts;

    ELANNotification testNotification;

    ELANNotification notification6h;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    public void RemoveAndSend()
    {
        if(!ObscuredPrefs.GetBool("NotificationsDisabled"))
        {
            RemoveNotifications();
            SendAllNotifications();
        }
    }

    public string GetRandomNotificationText()
    {
        // Random.Range with int arguments excludes the upper bound, so the index covers entries 0
        // to Length - 1.
        int index = UnityEngine.Random.Range(0, notificationTexts.Length);
        return notificationTexts[index];
    }

    public void SendAllNotifications()
    {
        Send6hNotification();
    }

    /// <summary>
    /// The delay is set in seconds from minutes: 360 minutes gives 21600, the same delay
    /// Send6hNotification uses. Both use ID 6 and the notification6h field.
    /// </summary>
    public void SendGiftNotification(int minutes)
    {
        notification6h = new ELANNotification();
        notification6h.fullClassName = "com.unity3d.player.UnityPlayerActivity";
        notification6h.message = GetRandomNotificationText();
        notification6h.title = "Double Juggle!";
        notification6h.repetition = 0;
        notification6h.delay = minutes * 60;
        notification6h.useSound = true;
        notification6h.soundName = "bing";
        notification6h.useVibration = false;
        notification6h.ID = 6;
        notification6h.send();
    }

    /// <summary>
    /// Uses ID 923, which RemoveNotifications also cancels by ID even when no test object was built
    /// this session.
    /// </summary>
    void SendTestNotification()
    {
        testNotification = new ELANNotification();
        testNotification.fullClassName = "com.unity3d.player.UnityPlayerActivity";
        testNotification.message = GetRandomNotificationText();
        testNotification.title = "Double Juggle!";
        testNotification.repetition = 0;
        testNotification.delay = 60;
        testNotification.useSound = true;
        testNotification.soundName = "bing";
        testNotification.useVibration = false;
        testNotification.ID = 923;
        testNotification.send();
    }

    void Send6hNotification()
    {
        notification6h = new ELANNotification();
        notification6h.fullClassName = "com.unity3d.player.UnityPlayerActivity";
        notification6h.message = GetRandomNotificationText();
        notification6h.title = "Double Juggle!";
        notification6h.repetition = 0;
        notification6h.delay = 6 * 60 * 60;
        notification6h.useSound = true;
        notification6h.soundName = "bing";
        notification6h.useVibration = false;
        notification6h.ID = 6;
        notification6h.send();
    }

    /// <summary>
    /// Gift and six-hour notifications overwrite notification6h, so cancelling through the stored
    /// fields reaches only the last one built in each. The manager-wide cancel calls follow.
    /// </summary>
    public void RemoveNotifications()
    {
        ELANManager.CancelLocalNotification(923);

        if(testNotification != null)
        {
            testNotification.cancel();
        }

        if(notification6h != null)
        {
            notification6h.cancel();
        }

        ELANManager.CancelAllNotifications();
        ELANManager.CancelRepeatingNotification();
    }
}
