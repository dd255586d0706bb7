using UnityEngine;
using Xunit;

public class UiTests
{
    // BaseAnimator.Play starts the state and calls back once the state has ended (states end at once in the stand-in).
    [Fact]
    public void BaseAnimator_Play_CallsBackWhenTheStateEnds()
    {
        EngineLoop.Reset();
        var go = new GameObject("Anim");
        go.AddComponent<Animator>();
        var anim = go.AddComponent<BaseAnimator>();
        int auto = 0, done = 0;
        anim.AfterEvent = () => auto++;
        EngineLoop.RunFrames(3);
        Assert.Equal(1, auto);

        anim.Play("Hide", () => done++);
        Assert.Equal(0, done);
        EngineLoop.RunFrames(3);
        Assert.Equal(1, done);
        Assert.True(anim.Animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Hide"));
    }
}
