/*
 * A gimmick component that removes itself when the hitting object's PassiveSkill components list
 * its GimmickId. Execute merges the delete-id arrays from every PassiveSkill on the target. If
 * this id is among them, it spawns a clear effect, destroys this object and plays a sound. FadeOut
 * plays an out animation, then runs the callback and destroys the parent, guarded so it runs once.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class SkillGimmickDeletable : BaseSkillHit
{
    /// <summary>ギミックID</summary>
    private int GimmickId;
    
    private bool IsDelete = false;

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="GimmickId"></param>
    public void Init(int GimmickId)
    {
        this.GimmickId = GimmickId;
    }

    /// <summary>
    /// 消すべきギミックを持ってるかどうかをチェックして対応してるギミックだったら消す
    /// </summary>
    /// <param name="Target"></param>
    public override void Execute(GameObject Target = null)
    {
        int[][] DeleteGimmickIds = Target.GetComponents<PassiveSkill>().Select(skill => skill.GetDeleteGimmickIds()).ToArray();
        // SkillGimmickが消すべきギミックIDリスト
        int[] result = GRUtil.GetUnionList<int>(DeleteGimmickIds);
        // Gimmicks not named by any skill on the target stay untouched.
        if ( !GRUtil.IsContainNum(GimmickId, result) ) {return;}

        #region ギミック消す演出

        Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_ObstacleClear", false), gameObject.transform.position, Quaternion.identity);
        // Destroy takes effect at the end of the frame, so the sound call below still runs.
        Destroy(gameObject);

        #endregion
        
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeEffectGimmick, false);
    }

    /// <summary>
    /// 参照入れ替え後のギミックに使用。フェードアウトして自分も消滅する。
    /// </summary>
    public void FadeOut(Action AfterEvent = null)
    {
        // ２回破棄出来ないように
        if (IsDelete)
        {
            // A repeat call still invokes the callback, so callers waiting on it continue.
            GRUtil.SafeCall(AfterEvent);
            return;
        }
        IsDelete = true;
        
        Action finish = () =>
        {
            GRUtil.SafeCall(AfterEvent);
            // The parent is destroyed, taking this object with it.
            Destroy(transform.parent.gameObject);
        };

        var ani = GetComponent<BaseAnimator>();
        // Without a BaseAnimator, the gimmick is removed at once with no animation.
        if (ani == null)
        {
            finish();
            return;
        }

        GetComponent<BaseAnimator>().Play("out", finish);
    }
}
