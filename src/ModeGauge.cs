/*
 * Boss HP bar that also shows the enemy's attack mode and three status marks. The mode overload of
 * OnHpChanged first swaps Progress_HPBg to that mode's bar, then tweens it with the inherited
 * PlayGaugeAnimation. It uses its own animation speed parameter.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 共通コンポーネント：HPゲージ（ボスのモード込み）
/// </summary>
public class ModeGauge : HpGauge
{
	[SerializeField] protected Image ProgressNormal;
	[SerializeField] protected Image ProgressAnger;
	[SerializeField] protected Image ProgressCalm;
	[SerializeField] protected Image AngerImage;
	[SerializeField] protected Image CalmImage;
	[SerializeField] protected Image DamageUp;
	[SerializeField] protected Image IncreaseDown;
	[SerializeField] protected Image DecreaseUp;
	[SerializeField] protected BaseAnimator ModeAnimator;

	protected override void InitAnimSpeed()
	{
		AnimSpeed = GM.I.GetParam("boss_mode_gauge_anim_speed");
	}

	// 画像を直接変更しない方が見栄えがいい
	public void OnHpChanged(int Hp, int MaxHp, EnemyAttackMode Mode, bool IsAnim = true)
	{
		ChangeGageColor(Mode);
		PlayGaugeAnimation(Hp, MaxHp, Progress_HPBg, false, IsAnim);
	}

	private void ChangeGageColor(EnemyAttackMode Mode)
	{
		// Only the bar and icon of the current mode stay visible; Normal has no icon.
		ProgressNormal.gameObject.SetActive(Mode == EnemyAttackMode.Normal);
		ProgressAnger.gameObject.SetActive(Mode == EnemyAttackMode.Anger);
		ProgressCalm.gameObject.SetActive(Mode == EnemyAttackMode.Silence);

		AngerImage.gameObject.SetActive(Mode == EnemyAttackMode.Anger);
		CalmImage.gameObject.SetActive(Mode == EnemyAttackMode.Silence);

		// The old bar's fill is copied to the newly chosen bar, so the tween starts from the
		// current level. A mode outside the three cases keeps the old bar.
		float FillAmount = Progress_HPBg.fillAmount;
		switch (Mode)
		{
			case EnemyAttackMode.Normal:
				Progress_HPBg = ProgressNormal;
				break;
			case EnemyAttackMode.Anger:
				Progress_HPBg = ProgressAnger;
				break;
			case EnemyAttackMode.Silence:
				Progress_HPBg = ProgressCalm;
				break;
		}

		Progress_HPBg.fillAmount = FillAmount;
	}

	public void SetActiveDamageUp(bool Active)
	{
		DamageUp.gameObject.SetActive(Active);
		// The animation plays only when the mark is turned on; turning it off just hides it.
		if (Active)
		{
			ModeAnimator.Play("DamageUp");
		}
	}

	public void SetActiveIncreaseDown(bool Active)
	{
		IncreaseDown.gameObject.SetActive(Active);
		if (Active)
		{
			ModeAnimator.Play("IncreaseDown");
		}
	}

	public void SetActiveDecreaseUp(bool Active)
	{
		DecreaseUp.gameObject.SetActive(Active);
		if (Active)
		{
			ModeAnimator.Play("DecreaseUp");
		}
	}
}
