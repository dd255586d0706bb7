using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using Wr;
using Wr.Danru;

public class RealtimeDBAPIClient : DalvaTix<RealtimeDBAPIClient>
{
}
