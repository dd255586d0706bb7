/*
 * Maps an attack pattern to its AbstractAttackSkill subclass, adds that subclass as a component to
 * the given GameObject, and initializes it with the VO. Initializing sets the skill's turn to 1
 * and wires the view's attack event.
 */
using UnityEngine;

/// <summary>
/// AttackSkillFactory
/// </summary>
public class AttackSkillFactory : MonoBehaviour
{
    /// <summary>
    /// AttackSkillFactory
    /// </summary>
    /// <param name="VO">VO</param>
    /// <param name="gameObject">skill belong gameobject</param>
    public static AbstractAttackSkill CreateSkill(EnemyAttackVO VO, GameObject gameObject)
    {
        AbstractAttackSkill Skill = null;

        // The pattern picks only the bullet layout. The same VO supplies timing, prefab, damage
        // and speed to every subclass.
        switch (VO.AttackEntity.Pattern)
        {
            case EnemyAttackPattern.ShockWave:
                {
                    Skill = gameObject.AddComponent<AttackSkillCommon>();
                    break;
                }

            case EnemyAttackPattern.Cross:
                {
                    Skill = gameObject.AddComponent<AttackSkillCross>();
                    break;
                }

            case EnemyAttackPattern.Asterisk:
                {
                    Skill = gameObject.AddComponent<AttackSkillAsterisk>();
                    break;
                }

            case EnemyAttackPattern.X:
                {
                    Skill = gameObject.AddComponent<AttackSkillX>();
                    break;
                }

            case EnemyAttackPattern.Horizontal:
                {
                    Skill = gameObject.AddComponent<AttackSkillHorizontal>();
                    break;
                }

            case EnemyAttackPattern.Vertical:
                {
                    Skill = gameObject.AddComponent<AttackSkillVirtical>();
                    break;
                }

            case EnemyAttackPattern.Direct:
                {
                    Skill = gameObject.AddComponent<AttackSkillDirect>();
                    break;
                }
            case EnemyAttackPattern.Three:
                {
                    Skill = gameObject.AddComponent<AttackSkillThree>();
                    break;
                }
        }
        // The target object needs a CeruleanView, because Init assigns that view's AttackEvent.
        Skill.Init(VO);

        return Skill;
    }   
}
