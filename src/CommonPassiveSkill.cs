/*
 * Passive skill with an empty Execute; only PassiveSkill's factor getters use it.
 */
using UnityEngine;

public class CommonPassiveSkill : PassiveSkill
{
    public override void Execute(GameObject Target = null)
    {
    }
}
