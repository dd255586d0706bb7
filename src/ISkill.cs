using UnityEngine;

/// <summary>
/// スキルの実態
/// </summary>
public interface ISkill
{
    /// <summary>
    /// スキルの発動
    /// </summary>
    void Execute(GameObject Target = null);
}
