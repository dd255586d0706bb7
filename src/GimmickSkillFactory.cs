/*
 * Turns a gimmick effect record into behavior on the gimmick's GameObject. The static CreateSkill
 * switches on the effect name. Most names add and initialize a skill component, but Explosion
 * initializes a component that must already be on the object. Block, Empty and any name not listed
 * add nothing.
 */
using UnityEngine;

/// <summary>
/// ギミックの効果を作成するクラス
/// </summary>
public class GimmickSkillFactory : MonoBehaviour {
    public static void CreateSkill(GimmickEffectEntity Entity,GameObject GimmickObject) {
        var lEffect = Entity.Effect;
        switch (lEffect) {
            case "NeedleUp":
            case "NeedleDown":
            case "NeedleRight":
            // All four needle directions use the same hit-damage skill, passing IntParam.
            case "NeedleLeft"://Int型
                GimmickObject.AddComponent<SkillHitDamage>().Init(Entity.IntParam);
                break;
            case "NeedleFloor"://Int型
                GimmickObject.AddComponent<SkillHitDamageFloor>().Init(Entity.IntParam);
                break;
            case "Block"://なし
                break;
            case "Break"://なし
                var lBreakComponent = GimmickObject.GetComponent<BreakGimmickSkill>();
                break;
            case "DirectionChange"://コンボスキル
                      GimmickObject.AddComponent<GimmickComboSkill>().Init(Entity);
                break;
            case "SpeedChange"://float型 正：加速 負：減速
                // Param names a skill effect record. A FloatParam of zero or more adds an emphasis
                // skill with false; a negative one adds a combo skill instead.
                SkillEffectEntity lNextTargetComboEntity = SVC.Entity.GetSkillEffectEntity(Entity.Param);
                if (lNextTargetComboEntity.FloatParam >= 0)
                { GimmickObject.AddComponent<GimmickEmphasisSkill>().Init(Entity, false); }
                else { GimmickObject.AddComponent<GimmickComboSkill>().Init(Entity); }
                break;
            case "Heal"://回復
                GimmickObject.AddComponent<HealItemGimmickSkill>().Init(Entity, true);
                break;
            case "Warp"://ワープ
                // Warp uses the same emphasis skill as a speed-up, but initialized with true.
                GimmickObject.AddComponent<GimmickEmphasisSkill>().Init(Entity, true);
                break;
            case "Explosion"://爆発
                // The explosion component is not added here, so the gimmick's object must already
                // have it for Init to be called.
                var lExplosionComponent = GimmickObject.GetComponent<AreaOfEffectDamageGimmickSkill>();
                lExplosionComponent.Init(Entity);
                break;
            case "CountCollision":
                GimmickObject.AddComponent<CountCollisionGimmickSkill>().Init(Entity);
                break;
            case "WeakPoint":
                GimmickObject.AddComponent<WeakPointGimmickSkill>().Init(Entity);
                break;
            case "MoveHorizontal":
                // Horizontal and vertical movement share one skill type and differ only in the
                // direction passed in.
                GimmickObject.AddComponent<MovableGimmickSkill>().Init(Entity, MovableGimmickSkill.MoveDirection.Horizontal);
                break;
            case "MoveVirtical":
                GimmickObject.AddComponent<MovableGimmickSkill>().Init(Entity, MovableGimmickSkill.MoveDirection.Virtical);
                break;
            case "Switch":
                GimmickObject.AddComponent<SwitchGimmickSkill>().Init(Entity);
                break;
            case "GimmickCreate":
                GimmickObject.AddComponent<GimmickCreateGimmickSkill>().Init(Entity);
                break;
            // Empty, like Block, adds nothing; an effect name matching no case also leaves the
            // object unchanged.
            case "Empty":
                //フィールド内なし(何もしない)
                break;
        }
    }
}
