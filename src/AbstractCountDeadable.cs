/*
 * Base for gimmick behaviours whose death runs their own Execute; NoDestroyDead first sets a flag
 * that subclasses can read while dying.
 */
using UnityEngine;


public abstract class AbstractCountDeadable : MonoBehaviour, ISkill, IDeadable
{
    protected bool IsNoDestroy;

    public virtual void CountExecute()
    {
    }

    public virtual void Dead()
    {
        Execute();
    }

    public virtual void NoDestroyDead() {
        IsNoDestroy = true;
        Dead();
    }

    #region ISkill

    public abstract void Execute(GameObject Target = null);

    #endregion
}
