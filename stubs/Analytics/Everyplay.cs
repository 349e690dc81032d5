// Stand-in for Everyplay (gameplay recording and sharing): recording is not supported on this device,
// so nothing is recorded or uploaded; calls are accepted and logged.
#pragma warning disable 0067 // events the game subscribes to but nothing here raises
using System;
using System.Collections.Generic;
using UnityEngine;

public class Everyplay
{
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<int> UploadDidStart;
    public static event Action<int, float> UploadDidProgress;
    public static event Action<int> UploadDidComplete;

    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    /// <summary>
    /// This is always false here, so the game takes its no-recording paths; real Everyplay answers
    /// true on devices that support recording.
    /// </summary>
    public static bool IsRecordingSupported() { return false; }
    public static void SetLowMemoryDevice(bool lowMemory) { Debug.Log("Everyplay: low memory device " + lowMemory); }
    public static void StartRecording() { Debug.Log("Everyplay: recording not supported"); }
    public static void PauseRecording() { }
    public static void ResumeRecording() { }
    public static void StopRecording() { }
    public static void SetMetadata(string key, object value) { Metadata[key] = value; }
    public static void ShowSharingModal() { Debug.Log("Everyplay: nothing recorded to share"); }
    public static void ShowWithPath(string path) { Debug.Log("Everyplay: open " + path + " (not drawn)"); }
    public static void PlayVideoWithURL(string url) { Debug.Log("Everyplay: play " + url + " (not drawn)"); }
}
