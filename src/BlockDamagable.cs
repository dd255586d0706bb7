/*
 * Damage handler for breakable blocks: each hit deals one damage, plays a crack animation chosen
 * from the missing HP, then plays a sound and spawns DamageEffect.
 */
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// ブロック用 Damagable
/// </summary>
public class BlockDamagable : CharaDamagable
{
    readonly int MaxAnimCount = 2;

    #region Property

    public GameObject DamageEffect { get; set; }

    #endregion


    #region Public Methods

    public override void TakeDamage(int Damage, GameObject Obj, DamageType Type = DamageType.Normal)
    {
        Damage = 1;


        CharaHealth charaHealth = GetComponent<CharaHealth>();

        // The animation index is the HP missing before this hit, capped at MaxAnimCount; for
        // example MaxHp 3 and Hp 3 plays BlockBreakable0, and Hp 1 plays BlockBreakable2.
        int hpDifference = charaHealth.MaxHp - charaHealth.Hp;

        if (hpDifference > MaxAnimCount)
        {
            hpDifference = MaxAnimCount;
        }

        // A hit from the bomb particle clone plays the last crack animation and deals 100 damage.
        if (Obj.name == "Particle_Bomb(Clone)")
        {
            hpDifference = MaxAnimCount;
            Damage = 100;
        }

        GetComponent<Animator>().Play("BlockBreakable" + hpDifference);
        base.TakeDamage(Damage, Obj, DamageType.Normal);

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeBlock);

        Instantiate(DamageEffect, transform.position, Quaternion.identity);
    }

    #endregion
}
