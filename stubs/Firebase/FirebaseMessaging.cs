// Stand-in for Firebase Cloud Messaging: this device gets no token and no message; the topics
// the game subscribes to are kept.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseMessaging
    {
        public static readonly HashSet<string> Topics = new HashSet<string>();

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void Subscribe(string topic) { Topics.Add(topic); }

        public static void Unsubscribe(string topic) { Topics.Remove(topic); }
    }
}
