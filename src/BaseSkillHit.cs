/*
 * Base hit handler: every 2D collision or trigger entry passes the other object to Execute, which
 * does nothing unless overridden.
 */
using UnityEngine;

public class BaseSkillHit : MonoBehaviour, ISkill
{
    #region ISkill

    public virtual void Execute(GameObject Target = null)
    {
    }

    #endregion

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        Execute(col.gameObject);
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        Execute(col.gameObject);
    }
}
