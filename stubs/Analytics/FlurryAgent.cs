// Stand-in for the Flurry analytics agent: accepts sessions and events and logs them.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAgent
{
    static readonly FlurryAgent instance = new FlurryAgent();
    public static FlurryAgent Instance { get { return instance; } }

    public readonly List<string> Events = new List<string>();
    public bool InSession { get; private set; }

    public void onStartSession(string apiKey) { InSession = true; Debug.Log("Flurry: session started"); }
    public void onEndSession() { InSession = false; Debug.Log("Flurry: session ended"); }

    public void logEvent(string eventId)
    {
        // Events stay in this list and the log; nothing reaches Flurry.
        Events.Add(eventId);
        Debug.Log("Flurry: " + eventId);
    }
}
