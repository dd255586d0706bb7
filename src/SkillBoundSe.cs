/*
 * Hit handler whose Execute is empty, so contacts have no effect.
 */
using UnityEngine;

public class SkillBoundSe : BaseSkillHit
{
    public override void Execute(GameObject Target = null)
    {
    }
}
