/*
 * Breakable gimmick: each counted hit spawns DamageEffect, and death spawns BreakEffect, destroys
 * the parent object and plays the destruction sound.
 */
using UnityEngine;

public class BreakGimmickSkill : AbstractCountDeadable
{
    [SerializeField] GameObject DamageEffect;
    [SerializeField] GameObject BreakEffect;

    public override void Execute(GameObject Target = null)
    {
        Instantiate(BreakEffect, transform.position, Quaternion.identity);
        Destroy(transform.parent.gameObject);

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeDestruction);
    }

    /// <summary>
    /// Called once per counted hit, for example by CountCollisionGimmickSkill.
    /// </summary>
    public override void CountExecute()
    {
        Instantiate(DamageEffect, transform.position, Quaternion.identity);
    }
}
