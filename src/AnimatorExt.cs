using UnityEngine;

public static class AnimatorExt
{
    public static void PlayEndFrame(this Animator Animator, AnimationClip AnimClip)
    {
        var NowClip = Animator.GetCurrentAnimatorStateInfo(0);
        var StateHash = NowClip.shortNameHash;

        // Seeks to the end (normalized time 1) of the state currently playing, not of
        // AnimClip's own state.
        Animator.Play(StateHash, 0, 1f);
    }

    public static bool IsPlay(this Animator Animator, string StateName)
    {
        // Compares the full-path hash, so StateName must include the layer prefix.
        return Animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash(StateName);
    }
}
