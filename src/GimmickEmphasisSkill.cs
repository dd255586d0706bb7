/*
 * Gimmick combo skill that slows the game before granting its skill. A touching ball that lacks
 * the skill sets Time.timeScale to the slowdown scale. When a timer fires, the global scale is
 * restored and EmphasisExecute grants the skill.
 */
using System;
using UnityEngine;
using UniRx;

public class GimmickEmphasisSkill : GimmickComboSkill
{
    float KeepTime;
    float SlowdownTimeScale;
    bool IsSlowdown;

    public virtual void Init(GimmickEffectEntity Entity, bool IsSlowdown = true)
    {
        base.Init(Entity);
        this.IsSlowdown = IsSlowdown;

        KeepTime = GM.I.GetParam("gimmick_slowdown_effect_keep_time");
        SlowdownTimeScale = GM.I.GetParam("gimmick_slowdown_time_scale");
    }

    /// <summary>
    /// 同じアクションを起こしている場合は、安全性のため回避
    /// </summary>
    public override void Execute(GameObject Target = null)
    {
        var tagetBall = Target.GetComponent<BallPresenter>() != null;
        if (!tagetBall)
        {
            return;
        }

        if (HasSkill(Target))
        {
            return;
        }

        // スローにしない場合
        if (!IsSlowdown)
        {
            base.Execute(Target);
            return;
        }

        Time.timeScale = SlowdownTimeScale;

        // 一時停止のためのカウント
        Observable.Timer(TimeSpan.FromSeconds(KeepTime * SlowdownTimeScale))
            .Subscribe(_ =>
           {
               Time.timeScale = GM.I.GlobalTimeScale;
               EmphasisExecute(Target);
           })
            .AddTo(this);
    }

    /// <summary>
    /// 効果のみ強調。
    /// </summary>
    protected virtual void EmphasisExecute(GameObject Target = null)
    {
        base.Execute(Target);
    }
}
