/*
 * Drives an HP bar made of a main fill, a trailing red fill and an optional heal fill. Each update
 * is compared with the previous one to choose damage or heal handling, and all fill tweens share
 * HpTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// HPゲージ
/// </summary>
public class HpGauge : MonoBehaviour
{
	[SerializeField] protected Image Progress_HPBg;
	[SerializeField] private Image Progress_HPHeal;
	[SerializeField] protected ParticleSystem HealEffect;
	[SerializeField] protected Image Progress_HPBgRed;
	[SerializeField] Ease EaseType;
	[SerializeField] protected Animator HpAnimator;

	protected float AnimSpeed;
	protected Tween HpTween;
	protected int PrevHp = 0;
	protected int PrevMaxHp = 0;

	private void Awake()
	{
		InitAnimSpeed();
	}

	protected virtual void InitAnimSpeed()
	{
		AnimSpeed = GM.I.GetParam("enemy_hp_decrement_anim_speed");
	}

	// 画像を直接変更しない方が見栄えがいい
	public virtual void OnHpChanged(int Hp, int MaxHp, bool IsAnim = true)
	{
		// 最大HPが変わってない時、HPが減ったならダメージアニメーションを再生
		if (MaxHp == PrevMaxHp && Hp < PrevHp)
		{
            // HP counts as in danger when it is at or below MaxHp times the player_hp_danger
            // ratio.
            bool isPlayerHpDanger = Hp <= MaxHp * GM.I.GetParam("player_hp_danger");
            if(HpAnimator != null)
            {
                HpAnimator.Play(isPlayerHpDanger ? "DangerHP" : "Damage");
            }
		}
        var newHpValue = (float)Hp / MaxHp;
		// Hp増加時(回復時)
		if (PrevHp != 0 && Hp > PrevHp)
		{
			if (HealEffect != null)
			{
				HealEffect.Play();
			}

			// 回復時ゲージ
			if (!Progress_HPHeal)
			{
				Progress_HPBg.fillAmount = newHpValue;
				Progress_HPBgRed.fillAmount = newHpValue;
			}
			else
			{
				// The heal fill moves first, and the main and red fills catch up only when its
				// tween completes.
				Progress_HPHeal.gameObject.SetActive(true);
				PlayGaugeAnimation(Hp, MaxHp, Progress_HPHeal, IsCancel: true, IsAnim: true, AfterEvent: () =>
				{
					Progress_HPBg.fillAmount = newHpValue;
					Progress_HPBgRed.fillAmount = newHpValue;
					Progress_HPHeal.gameObject.SetActive(false);
				});
			}
		}
		else
		{
			// On a loss the main fill jumps at once, so its tween has nothing to move. The red
			// fill drops to match when that tween finishes, after AnimSpeed seconds.
			Progress_HPBg.fillAmount = newHpValue;
			if (Progress_HPHeal != null)
			{
				Progress_HPHeal.fillAmount = newHpValue;
			}
			PlayGaugeAnimation(Hp, MaxHp, Progress_HPBg, IsCancel: false, IsAnim: true, AfterEvent: () =>
			{
				if (Progress_HPBgRed != null)
				{
					Progress_HPBgRed.fillAmount = newHpValue;
				}
			});
		}

		// These values decide damage and healing on the next call; PrevHp starts at 0, so the
		// first call never counts as healing.
		PrevHp = Hp;
		PrevMaxHp = MaxHp;
	}

	protected void PlayGaugeAnimation(int Hp, int MaxHp, Image GaugeImage, bool IsCancel, bool IsAnim = true, Action AfterEvent = null)
	{
		float FillAmount = (float)Hp / MaxHp;
		float Duration = IsAnim ? AnimSpeed : 0;

		// Only one gauge tween runs at a time. With IsCancel true, the old tween is completed
		// before it is killed, which runs its AfterEvent, rather than just being stopped.
		HpTween.Kill(IsCancel);
		HpTween = DOTween.To(() => GaugeImage.fillAmount, amount => GaugeImage.fillAmount = amount, FillAmount, Duration)
			.SetEase(EaseType)
			.OnComplete(() =>
			{
				GRUtil.SafeCall(AfterEvent);
			});
	}
}
