// Stand-in for the AdStir video-reward SDK: no video is ever available, so every load fails on
// the next frame and CanShow answers false.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdstirVideoAds
{
    public static string MediaUserId { get; private set; }
    public static string Media { get; private set; }
    public static int[] Spots { get; private set; }

    public static void SetMediaUserID(string mediaUserId) { MediaUserId = mediaUserId; }

    public static void Init(string media, int[] spots)
    {
        Media = media;
        Spots = spots;
    }
}

public class AdstirVideoReward
{
    public static Action<int> OnLoad;
    public static Action<int> OnFailToLoad;
    public static Action<int> OnComplete;
    public static Action<int> OnCancel;
    public static Action<int> OnClose;

    public static bool Paused { get; private set; }

    public static void Load(int spot)
    {
        EngineLoop.Post(() => { if (OnFailToLoad != null) OnFailToLoad(spot); });
    }

    public static bool CanShow(int spot) { return false; }

    public static void Show(int spot) { }

    public static void AndroidPause() { Paused = true; }

    public static void AndroidResume() { Paused = false; }
}
