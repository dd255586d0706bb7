/*
 * Boss HP gauge that also writes the HP as text: Hp 350 with MaxHp 1000 gives "350/1000".
 */
using TMPro;
using UnityEngine;

/// <summary>
/// ボス専用のHpバー
/// Textと一体になっている
/// </summary>
public class ContainerHp : HpGauge
{
    [SerializeField] private TextMeshProUGUI HpText;

    private void Start()
    {
        // プレハブの段階でなるのでここで止める
        HealEffect.Stop();
    }

    protected override void InitAnimSpeed()
    {
        AnimSpeed = GM.I.GetParam("player_hp_decrement_anim_speed");

    }

    public override void OnHpChanged(int Hp, int MaxHp, bool IsAnim = true)
    {
        // The text updates at once, before the base gauge handles the change and any animation.
        SetHpText(Hp, MaxHp);
        base.OnHpChanged(Hp, MaxHp, IsAnim);
    }

    private void SetHpText(int Hp, int MaxHp)
    {
        HpText.text = Hp.ToString() + "/" + MaxHp.ToString();
    }
}
