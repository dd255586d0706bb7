/*
 * Declares RealtimeDBAPIClient as a SingletonMonoBehaviour subclass with no members of its own.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

public class RealtimeDBAPIClient : SingletonMonoBehaviour<RealtimeDBAPIClient>
{
}
