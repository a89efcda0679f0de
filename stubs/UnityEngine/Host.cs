// The frame loop that stands in for the Unity player (not part of the real engine), with Time, Input and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Host
{
    public static readonly List<string> Log = new List<string>();
    public static bool Quitting;
    public static string PrefsPath = "playerprefs.json";
    internal static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<Object> doomed = new List<Object>();

    public static event Action FrameEnd;
    public static IReadOnlyList<GameObject> Objects => GameObject.all;

    // One frame: pending Starts, Updates, coroutines, FrameEnd, then the destroys asked for.
    public static void Frame(float dt = 1 / 30f)
    {
        Time.deltaTime = dt;
        Time.time += dt;
        Time.frameCount++;
        Input.now = Input.next;
        var live = new List<Component>();
        foreach (GameObject go in GameObject.all.ToArray())
            if (go.activeInHierarchy)
                live.AddRange(go.comps.FindAll(c => c is MonoBehaviour));
        foreach (Component c in live)
            if (!c.started && c.awoken && c.Live)
            {
                c.started = true;
                Engine.Send(c, "Start");
            }
        foreach (Component c in live)
            if (c.started && c.Live)
                Engine.Send(c, "Update");
        foreach (Coroutine co in routines.ToArray())
            if (co.frame != Time.frameCount && Time.time + 1e-4f >= co.wakeAt && routines.Contains(co) && !co.Step())
                routines.Remove(co);
        foreach (Action a in FrameEnd?.GetInvocationList() ?? new Delegate[0])
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        while (doomed.Count > 0)
        {
            Object o = doomed[0];
            doomed.RemoveAt(0);
            Engine.Kill(o);
        }
    }

    // Frames of 1/30 s until that much time has passed (stops when the app quits).
    public static void Run(float seconds)
    {
        for (int i = (int)Math.Ceiling(seconds * 30 - 0.01); i > 0 && !Quitting; i--)
            Frame();
    }

    // Drops every object without running their code and starts afresh: log, time, touches, Quitting, platform,
    // streamingAssetsPath; PlayerPrefs reload from PrefsPath on their next use.
    public static void Reset()
    {
        foreach (GameObject go in GameObject.all)
        {
            go.destroyed = true;
            go.comps.ForEach(c => c.destroyed = true);
        }
        GameObject.all.Clear();
        routines.Clear();
        doomed.Clear();
        Log.Clear();
        Time.time = Time.deltaTime = Time.frameCount = 0;
        Input.now = Input.next = new Touch[0];
        Quitting = false;
        Application.platform = RuntimePlatform.WindowsEditor;
        Application.streamingAssetsPath = null;
        PlayerPrefs.data = null;
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static int frameCount { get; internal set; }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public TouchPhase phase;
    public Vector2 position;
    public int fingerId;
}

public static class Input
{
    internal static Touch[] now = new Touch[0], next = new Touch[0];

    public static int touchCount => now.Length;
    public static Touch GetTouch(int index) => now[index];

    // Seen from the next frame on, until set again.
    public static void SetTouches(params Touch[] touches) => next = touches;
}

public static class Debug
{
    public static void Log(object message) => Host.Log.Add(message?.ToString() ?? "Null");
    public static void LogError(object message) => Log(message);
    public static void LogException(Exception e) => Host.Log.Add(e.Message);
}
