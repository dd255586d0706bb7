/*
 * MonoBehaviour whose Start is empty, so attaching it does nothing.
 */
using UnityEngine;

public class HelloSample : MonoBehaviour

{
    void Start()
    {
        
    }
}
