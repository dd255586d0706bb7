/*
 * Bomb gimmick damage handler: every hit removes one HP whatever amount is passed in. It then
 * plays BombDanger once HP is zero, otherwise BombHit, and plays a hit sound.
 */
using UnityEngine;
using UniRx;
using System;

public class BombDamagable : CharaDamagable
{
    public override void TakeDamage(int Damage, GameObject Obj, DamageType Type = DamageType.Normal)
    {
        base.TakeDamage(1, Obj);

        CharaHealth charaHealth = GetComponent<CharaHealth>();

        if (charaHealth.Hp == 0)
        {
            GetComponent<Animator>().Play("BombDanger");
        }
        else
        {
            GetComponent<Animator>().Play("BombHit");
        }

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeHit);
    }
}
