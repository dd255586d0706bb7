/*
 * Makes the sibling Animator run on unscaled time, ignoring timeScale.
 */
using UnityEngine;

public class AnimatorUnscaledTime : MonoBehaviour
{
    void Start()
    {
        Animator anim = GetComponent<Animator>();
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    }
}
