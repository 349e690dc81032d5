// Helper of the ad stand-ins (no kit counterpart): runs an ad service's answer on the next frame, as
// a real ad network answers later than the call.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class AdsLater : MonoBehaviour
{
    static AdsLater runner;
    static readonly List<Action> pending = new List<Action>();

    internal static void Run(Action action)
    {
        if (runner == null)
        {
            pending.Clear(); // answers left from an engine run that was reset
            var go = new GameObject("AdsLater");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdsLater>();
        }
        pending.Add(action);
    }

    void Update()
    {
        var now = pending.ToArray();
        pending.Clear();
        foreach (var a in now) a();
    }
}
