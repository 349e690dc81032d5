// Stand-in for the Kochava tracker: accepts events and logs them.
using System.Collections.Generic;
using UnityEngine;

public class Kochava
{
    public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

    public static void FireEvent(string eventName, string eventData)
    {
        Events.Add(new KeyValuePair<string, string>(eventName, eventData));
        Debug.Log("Kochava: " + eventName + " = " + eventData);
    }
}
