/*
 * On death this gimmick spawns a bomb effect that carries a SkillHitDamage set to the configured
 * damage. It scales the effect by a game parameter, removes its parent object and plays the bomb
 * sound.
 */
using UnityEngine;
using UniRx;

public class AreaOfEffectDamageGimmickSkill : AbstractCountDeadable
{
    int Damage;
    float EffectScale;

    [SerializeField] GameObject BombEffect;

    public void Init(GimmickEffectEntity Entity)
    {
        Damage = Entity.IntParam;
    }

    public override void Execute(GameObject Target = null)
    {
        var ef = Instantiate(BombEffect, transform.position, Quaternion.identity);

        // The prefab may already have SkillHitDamage; one is added only when absent, so Init
        // reaches a component either way.
        var hitDamage = ef.GetComponent<SkillHitDamage>();
        if (hitDamage == null)
        {
            hitDamage = ef.AddComponent<SkillHitDamage>();
        }
        hitDamage.Init(Damage);

        //サイズ変更
        ef.transform.localScale = Vector3.one * GM.I.GetParam("area_damage_range_scale");

        // NoDestroyDead leaves the parent alive, as when CountCollisionGimmickSkill destroys it
        // after its break animation.
        if (!IsNoDestroy)
        {
            Destroy(transform.parent.gameObject);
        }

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeBalloonBomb);
    }
}
