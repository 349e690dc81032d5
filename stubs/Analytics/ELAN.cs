// Stand-in for the ELAN local notifications plugin: keeps the scheduled notifications in a list and
// clears it when they are cancelled; nothing is posted to a device.
using System.Collections.Generic;
using UnityEngine;

public enum EnumTimeType { Seconds, Minutes, Hours, Days }

public class ELANNotification
{
    public EnumTimeType delayTypeTime = EnumTimeType.Seconds;
    public int delay;
    public string title = "";
    public string message = "";
    public bool useSound = true;
    public bool useVibration = true;

    public void send() { ELANManager.Schedule(this); }
}

public class ELANManager
{
    public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();
    public static int CancelledCount { get; private set; }

    internal static void Schedule(ELANNotification n)
    {
        Scheduled.Add(n);
        Debug.Log("ELAN: notification \"" + n.title + "\" in " + n.delay + " " + n.delayTypeTime);
    }

    public static void CancelAllNotifications()
    {
        CancelledCount += Scheduled.Count;
        Scheduled.Clear();
        Debug.Log("ELAN: all notifications cancelled");
    }
}
