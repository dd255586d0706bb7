/*
 * Lets a gimmick be highlighted by a ball. CanLight decides whether the given ball may light it.
 * OnLight switches the cached Animator between the "Light" state and an idle state that subclasses
 * can replace.
 */
using System.Linq;
using UnityEngine;

public class GimmickLightable : MonoBehaviour, ILightable {
    private Animator _Animator;
    public Animator Animator
    {
        get {
            if(this._Animator!=null) return this._Animator;

            // The Animator is looked up on first access and cached afterwards.
            return this._Animator = this.GetComponent<Animator>();
        }
    }
    public bool CanLight(GameObject Obj) {
        var gimkick=this.GetComponent<GimmickPresenter>();
        //回復ギミックはいつでも照らせる
        if(gimkick.GimmickEffectList.Any(e => e.Effect=="Heal")) return true;


        // The object passed in must carry a BallPresenter; its combo skills are checked next.
        var skilllist=SVC.Skill.GetComboSkillList(Obj.GetComponent<BallPresenter>().BallEntity);

        //ギミック削除スキルをもっていれば照らせる
        var deleteGimmickSkill = skilllist
            .Where(e => e.Type==SkillType.DeleteGimmick)
            .Any(e => GRUtil.IsContainNum(gimkick.GimmickEntity.GimmickId,GRUtil.CommaToArray(e.Range)));
        // The gimmick can be lit if any DeleteGimmick skill's comma-separated Range contains this
        // gimmick's id. Otherwise, and apart from heal gimmicks, it cannot be lit.
        if(deleteGimmickSkill) return true;

        return false;
    }
    public void OnLight(bool Enable) {
        if(Enable) {
            this.Animator.Play("Light");
        } else {
            this.PlayIdle();
        }
    }

    protected virtual void PlayIdle() {
        this.Animator.Play("Idle");
    }
}
