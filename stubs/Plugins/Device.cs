// Stand-ins for device plug-ins: UnityAndroidExtras (toasts are printed), ELANNotification and ELANManager
// (local notifications: scheduled ones are kept in a list and printed; cancels remove them), and
// JCloudData (a cloud key-value store, kept in memory).
using System;
using System.Collections.Generic;

public class UnityAndroidExtras
{
    public static UnityAndroidExtras instance { get; } = new UnityAndroidExtras();

    public void makeToast(string text, int duration) => Console.WriteLine("Toast: " + text);
}

public class ELANNotification
{
    public string fullClassName, message, title, soundName;
    public int repetition, delay, ID;
    public bool useSound, useVibration;

    public void send()
    {
        ELANManager.scheduled.Add(this);
        Console.WriteLine("Notification " + ID + " in " + delay + " s: " + title + " - " + message);
    }

    public void cancel() => ELANManager.scheduled.Remove(this);
}

public static class ELANManager
{
    public static readonly List<ELANNotification> scheduled = new List<ELANNotification>();

    public static void CancelLocalNotification(int id) => scheduled.RemoveAll(n => n.ID == id);

    public static void CancelAllNotifications() => scheduled.Clear();

    public static void CancelRepeatingNotification() => scheduled.RemoveAll(n => n.repetition > 0);
}

public static class JCloudData
{
    static readonly Dictionary<string, int> values = new Dictionary<string, int>();

    public static void SetInt(string key, int value) => values[key] = value;

    public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
}
