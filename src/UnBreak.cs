/*
 * Marks its GameObject with DontDestroyOnLoad at Start, so later scene loads keep it.
 */
using UnityEngine;

/// <summary>
/// アンブレークなオブジャクトにつけるやつ
/// </summary>
public class UnBreak : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
