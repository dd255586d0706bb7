using UnityEngine;

public static class AnimatorExt
{
    public static void PlayEndFrame(this Animator Animator, AnimationClip AnimClip)
    {
        var NowClip = Animator.GetCurrentAnimatorStateInfo(0);
        var StateHash = NowClip.shortNameHash;

        // Seeks using the clip's length in seconds on the state currently playing, not on
        // AnimClip's own state.
        Animator.Play(StateHash, 0, AnimClip.length);
    }

    public static bool IsPlay(this Animator Animator, string StateName)
    {
        // Compares the full-path hash, so StateName must include the layer prefix.
        return Animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash(StateName);
    }
}
