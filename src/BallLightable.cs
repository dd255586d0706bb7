/*
 * Decides whether this ball should be highlighted relative to another ball, and plays the matching
 * animation. CanLight compares this ball's BallPresenter with the one on Obj. As an ally, this
 * ball reacts to Obj's combo skill effects. As an enemy, it reacts to Obj's ready active skill
 * combined with Obj's passive damage factors. OnLight switches BallView between the Light
 * animation and idle.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// ボールのハイライト
/// </summary>
public class BallLightable : MonoBehaviour, ILightable {

    /// <summary>
    /// Checks run in order and the first one that passes returns true. An ally never reaches the
    /// enemy branch because IsAlly is tested on both sides.
    /// </summary>
    public bool CanLight(GameObject Obj) {

        var Rect = GetComponent<BallPresenter>();
        var OpeRect = Obj.GetComponent<BallPresenter>();

        //自分が味方の場合にハイライトするパターン、味方全体のスキルが有効化されているかどうか
        if (Rect.Health.IsAlly) {
            // Combo effects come from Obj's BallEntity, while IsHealAbnormal inspects this ball's
            // own PassiveSkill components.
            var ComboList = SVC.Skill.GetComboSkillList(OpeRect.BallEntity);
            if (IsHealAbnormal(ComboList)) return true;
            if (IsSpeedUp(ComboList)) return true;
            if (IsDefense(ComboList)) return true;
            if (IsAttckUp(ComboList)) return true;
        }

        //自分が敵の場合にハイライトするパターン、自分にかけられてるスキルでハイライトするか
        if (!Rect.Health.IsAlly && OpeRect.SkillUsable.IsReadyActiveSkill) {
            var ActiveList = OpeRect.SkillUsable.ActiveSkillInfo.SkillEffectList;
            if (IsDamageUp(ActiveList, Rect, OpeRect)) return true;
            if (IsAngerDamageUp(ActiveList, Rect, OpeRect)) return true;
            if (IsSilenceDamageUp(ActiveList, Rect, OpeRect)) return true;
        }

        return false;
    }

    public void OnLight(bool Enable) {
        var View = GetComponent<BallView>();
        if (Enable) { 
            View.OnLight();
            return;
        }
        View.PlayIdle();
    }

    /// <summary>
    /// True only when a HealAbnormal combo exists and GetAbnormalSkillList finds at least one entry
    /// among this ball's PassiveSkill components. Without that effect, the component list is never
    /// queried.
    /// </summary>
    bool IsHealAbnormal(System.Collections.Generic.List<SkillEffectEntity> ComboList) {
        bool Flag = ComboList.Any(e => e.Type == SkillType.HealAbnormal);
        if (!Flag) return false;

        var AbnormalList = SVC.Skill.GetAbnormalSkillList(GetComponents<PassiveSkill>().ToList());
        return (AbnormalList.Count > 0);
    }

    bool IsSpeedUp(System.Collections.Generic.List<SkillEffectEntity> ComboList) {
        // Only a positive FloatParam counts: a Speed entry of -0.2 or 0 leaves this false.
        return ComboList.Where(e => e.Type == SkillType.Speed).Any(e => e.FloatParam > 0);
    }

    bool IsDefense(System.Collections.Generic.List<SkillEffectEntity> ComboList) {
        return ComboList.Where(e => e.Type == SkillType.Defense).Any(e => e.FloatParam > 0);
    }

    bool IsAttckUp(System.Collections.Generic.List<SkillEffectEntity> ComboList) {
        return ComboList.Where(e => e.Type == SkillType.Attack).Any(e => e.FloatParam > 0);
    }


    bool IsDamageUp(System.Collections.Generic.List<SkillEffectEntity> ActiveList, BallPresenter SelfBall, BallPresenter OperatorBall) {
        bool Flag = ActiveList.Where(e => e.Type == SkillType.Damage).Any(e => e.FloatParam > 0);
        if (!Flag) return false;
        // Sums GetDamageFactor over all of Obj's PassiveSkill components. Factors 0.3 and -0.1
        // give 0.2 and light the ball, while no components give 0 and do not.
        return OperatorBall.GetComponents<PassiveSkill>().Sum(skill => skill.GetDamageFactor(OperatorBall, SelfBall)) > 0;
    }

    bool IsAngerDamageUp(System.Collections.Generic.List<SkillEffectEntity> ActiveList, BallPresenter SelfBall, BallPresenter OperatorBall) {
        bool Flag = ActiveList.Where(e => e.Type == SkillType.DamageAnger).Any(e => e.FloatParam > 0);
        if (!Flag) return false;
        return OperatorBall.GetComponents<PassiveSkill>().Sum(skill => skill.GetDamageAngerFactor(SelfBall)) > 0;
    }

    bool IsSilenceDamageUp(System.Collections.Generic.List<SkillEffectEntity> ActiveList, BallPresenter SelfBall, BallPresenter OperatorBall) {
        bool Flag = ActiveList.Where(e => e.Type == SkillType.DamageSilence).Any(e => e.FloatParam > 0);
        if (!Flag) return false;
        return OperatorBall.GetComponents<PassiveSkill>().Sum(skill => skill.GetDamageSilenceFactor(SelfBall)) > 0;
    }
}
