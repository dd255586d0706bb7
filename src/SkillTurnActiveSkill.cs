using UnityEngine;

/// <summary
/// スキルターンプログラム
/// </summary>
public class SkillTurnActiveSkill : ActiveSkill
{
    /// <summary
    /// performance スキルターンを上昇させる
    /// </summary>
    /// <param name="Target">target is null </param>
	public override void Execute(GameObject Target = null)
    {	
		var ActiveSkill = GetComponent<ActiveSkillUsable> ();

		if (ActiveSkill == null) {
			return;
		}

		// The value is cut down to a whole number; a negative FloatParam reduces Turn.
		ActiveSkill.Turn += (int)Entity.FloatParam;
    }
}
