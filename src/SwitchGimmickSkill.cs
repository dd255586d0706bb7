/*
 * Switch gimmick that flips between on and off every turn. It starts on when its collider is solid
 * and off when the collider is a trigger.
 */
using UnityEngine;
using UniRx;


public class SwitchGimmickSkill : AbstractTurnUpdatable, ISkill
{
    bool IsOn;

    public void Init(GimmickEffectEntity Entity)
    {
        ForceExecute = true;
        IsOn = !GetComponent<Collider2D>().isTrigger;
        GetComponent<Animator>().Play(!IsOn ? "off" : "on");
    }

    #region ISkill

    public void Execute(GameObject Target = null)
    {
        IsOn = !IsOn;

        GetComponent<Animator>().Play(!IsOn ? "off" : "on");
    }

    #endregion

    public override void ExcuteTurn()
    {
        Execute();
    }
}
