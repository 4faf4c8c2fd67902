/*
 * Tracks when the next gift may be opened, storing the last and next gift times as date strings in
 * ObscuredPrefs. With GiftsOpened still at zero, the next date is set to now, so the first gift is
 * available at once. After that, each next date is the last opening plus 360 minutes, and a
 * notification is scheduled with the same delay.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GiftController : MonoBehaviour
{
    private const int GIFT_EVERY_MINUTES = 360;
    public static GiftController instance;

    private DateTime lastGiftDate;

    private DateTime nextGiftDate;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        FirstLaunchCheck();
    }

    void FirstLaunchCheck()
    {
        if(ObscuredPrefs.GetString("LastGiftDate").Length < 1)
        {
            SetLastGiftDate();
        }

        if(ObscuredPrefs.GetString("NextGiftDate").Length < 1)
        {
            SetNextGiftDate();
        }
    }

    public void SetLastGiftDate()
    {
        ObscuredPrefs.SetString("LastGiftDate", System.DateTime.Now.ToString());
    }

    public void SetNextGiftDate()
    {
        Debug.Log("Setting next gift date");

        if(Prefs.GetInt("GiftsOpened") > 0)
        {
            nextGiftDate = System.DateTime.Parse(ObscuredPrefs.GetString("LastGiftDate")).AddMinutes(GIFT_EVERY_MINUTES);
            NotificationsController.instance.SendGiftNotification(GIFT_EVERY_MINUTES);
        }
        else
        {
            nextGiftDate = System.DateTime.Now;
        }

        ObscuredPrefs.SetString("NextGiftDate", nextGiftDate.ToString());
    }

    /// <summary>
    /// Fills in any missing date keys before parsing, so a stored string exists. A next date equal
    /// to now counts as available.
    /// </summary>
    public bool IsGiftAvailable()
    {
        FirstLaunchCheck();
        if(System.DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate")) <= System.DateTime.Now)

        {
            return true;
        }

        return false;
    }
}
