/*
 * Ball skill that spreads its skill entity between balls on contact. On hitting another ball,
 * IsSkillTarget is checked in both directions to decide whether the owner, the other ball or both
 * receive a copy. AddSkill skips any object that already carries a passive or active skill with
 * the same entity Id and Turn. Otherwise it builds the copy through BallSkillFactory.CreateSkill
 * and executes it at once.
 */
using UnityEngine;

public class ComboSkill : AbstractBallSkill
{
    /// <summary>
    /// Looked up lazily and cached; GetComponent runs again only while the cache is null.
    /// </summary>
    BallPresenter _SelfBall;
    BallPresenter SelfBall
    {
        get
        {
            if (_SelfBall != null)
            {
                return _SelfBall;
            }

            return _SelfBall = GetComponent<BallPresenter>();
        }
    }

    /// <summary>
    /// Cached on first read, so passive skills added to this ball later are not seen by the seal
    /// check.
    /// </summary>
    PassiveSkill[] _SelfPassiveSkills;
    PassiveSkill[] SelfPassiveSkills
    {
        get
        {
            if (_SelfPassiveSkills != null)
            {
                return _SelfPassiveSkills;
            }

            return _SelfPassiveSkills = GetComponents<PassiveSkill>();
        }
    }

    #region ISkill

    public override void Execute(GameObject Target = null)
    {
        // Nothing spreads while the owner's health reports it is not operating.
        if (!SelfBall.Health.IsOperation)
        {
            return;
        }

        // Any Seal passive on the owner blocks all spreading.
        foreach (var skill in SelfPassiveSkills)
        {
            if (skill.IsSealPassiveSkill())
            {
                return;
            }
        }

        var targetBall = Target.GetComponent<BallPresenter>();
        if (targetBall != null)
        {
            // Owner as self and target as other decides whether the owner gets a copy; the sound
            // plays only if a copy was really added.
            if (SVC.Skill.IsSkillTarget(Entity, SelfBall, targetBall))
            {
                var isAdded = AddSkill(gameObject);

                if (isAdded)
                {
                    SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeEffect);
                }
            }

            // The reversed roles decide whether the other ball gets a copy.
            if (SVC.Skill.IsSkillTarget(Entity, targetBall, SelfBall))
            {
                AddSkill(Target);
            }
        }
        else
        {
            var gimmick = Target.GetComponent<GimmickPresenter>();

            if (gimmick != null)
            {
            }
        }
    }

    #endregion


    protected bool HasSkill(GameObject Target)
    {
        var HasEquipSkill = false;

        var passiveSkills = Target.GetComponents<PassiveSkill>();
        HasEquipSkill = HasSkill(passiveSkills);
        if (HasEquipSkill) return HasEquipSkill;

        var activeSkills = Target.GetComponents<ActiveSkill>();
        HasEquipSkill = HasSkill(activeSkills);
        if (HasEquipSkill) return HasEquipSkill;

        return HasEquipSkill;
    }

    /// <summary>
    /// A skill counts as a duplicate only when both entity Id and Turn match; the same Id with a
    /// different Turn still allows a new copy.
    /// </summary>
    bool HasSkill(AbstractBallSkill[] Skills)
    {
        foreach (var Skill in Skills)
        {
            if (Skill.Entity.Id != Entity.Id)
            {
                continue;
            }

            if (Skill.Turn != Entity.Turn)
            {
                continue;
            }

            return true;
        }

        return false;
    }


    protected bool AddSkill(GameObject Target)
    {
        if (HasSkill(Target))
        {
            return false;
        }

        var skill = BallSkillFactory.CreateSkill(Entity, Target);
        var component = Target.GetComponent<BallPresenter>();
        if (component != null)
        {
            component.SkillList.Add(skill);
        }
        // The new skill runs immediately, with this owner passed as its Target.
        skill.Execute(gameObject);

        return true;
    }

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        Execute(col.gameObject);
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        Execute(col.gameObject);
    }
}
