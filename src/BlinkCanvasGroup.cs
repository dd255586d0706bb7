/*
 * Fades a CanvasGroup from its current alpha to zero and back in an endless yoyo loop. BlinkEvent
 * is raised each time a half-cycle ends near transparency. Play returns early while IsBlink is
 * set, so repeated calls never start a second tween. Stop restores full opacity, and Hide then
 * forces the group to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class BlinkCanvasGroup : MonoBehaviour, IAction
{
	[SerializeField] private float DurationSeconds;
	[SerializeField] private Ease EaseType;
	[SerializeField] private bool PlayOnAwake = false;

	protected CanvasGroup CanvasGroup;
	private Tween BlinkTween;
	protected bool IsBlink;

	public System.Action BlinkEvent { get; set; }

	protected virtual void Awake()
	{
		CanvasGroup = GetComponent<CanvasGroup>();
		if (PlayOnAwake)
		{
			Play();
		}
	}

	public virtual void Play()
	{
		if (IsBlink)
		{
			return;
		}
		IsBlink = true;
		// A loop count of -1 with Yoyo repeats forever. OnStepComplete fires at every half-cycle,
		// so the alpha check passes only at the fully faded ends.
		BlinkTween = CanvasGroup.DOFade(0f, DurationSeconds).SetEase(EaseType).SetLoops(-1, LoopType.Yoyo).OnStepComplete(() =>
		{
			if (CanvasGroup.alpha < 0.1f)
			{
				GRUtil.SafeCall(BlinkEvent);
			}
		});
	}

	public virtual void Stop()
	{
		IsBlink = false;
		BlinkTween.Kill();
		CanvasGroup.alpha = 1f;
	}

	public void Hide()
	{
		Stop();
		CanvasGroup.alpha = 0f;
	}

	public virtual void SetBlink(bool Blink)
	{
		if(Blink)
		{
			Play();
		}
		else
		{
			Stop();
		}
	}
}
