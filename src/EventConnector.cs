/*
 * Exposes a serialized UnityEvent through Execute, which passes it to GRUtil.SafeCall.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventConnector : MonoBehaviour
{
    [SerializeField]
    private UnityEvent Event;

    public void Execute()
    {
        GRUtil.SafeCall(Event);
    }
}
