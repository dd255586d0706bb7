/*
 * Damage skill whose BoxCollider2D is switched to a trigger in Awake, so it detects overlaps
 * instead of blocking.
 */
using UnityEngine;

using UniRx;

public class SkillHitDamageFloor : SkillHitDamage
{
    private void Awake()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
    }
}
