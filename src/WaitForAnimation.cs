/*
 * Makes a coroutine wait, checked each frame, until the layer's current state reaches
 * normalizedTime 1. A looping state keeps counting past 1, so the wait ends after its first loop.
 */
using UnityEngine;

/// <summary>
/// Animatorの現在のステートが最後まで再生される（normalizedTimeが1以上になる）まで待つ
/// </summary>
public class WaitForAnimation : CustomYieldInstruction
{
	private readonly Animator Animator;
	private readonly int LayerIndex;

	public WaitForAnimation(Animator Animator, int LayerIndex = 0)
	{
		this.Animator = Animator;
		this.LayerIndex = LayerIndex;
	}

	public override bool keepWaiting
	{
		get
		{
			// 破棄・非アクティブのAnimatorは再生が進まないので待たない
			if (Animator == null || !Animator.isActiveAndEnabled)
			{
				return false;
			}

			return Animator.GetCurrentAnimatorStateInfo(LayerIndex).normalizedTime < 1f;
		}
	}
}
