// Stand-in for the UniLocalNotification plug-in: the notifications the game registers are kept
// in a list instead of being scheduled on the device, and each is printed, as the device would show it.
using System.Collections.Generic;
using UnityEngine;

public static class UniLocalNotification
{
    public class Notification
    {
        public int Delay;
        public string Message;
        public string Title;
    }

    public static readonly List<Notification> Registered = new List<Notification>();

    public static void Initialize() { }

    public static void Register(int delay, string message, string title)
    {
        Registered.Add(new Notification { Delay = delay, Message = message, Title = title });
        Debug.Log("UniLocalNotification: in " + delay + " s: " + title + ": " + message);
    }

    public static void CancelAll() { Registered.Clear(); }

    public static void CleanIconBadge() { }
}
