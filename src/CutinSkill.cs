/*
 * Skill cut-in. The character art comes from the ball type's cut-in folder plus the entity's story
 * image; the skill name and real-animal images are filled in only where present.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 防御
/// 攻撃
/// 回復
/// スキル
/// 攻撃(ダメージ補正)
/// </summary>
public class CutinSkill : BaseCutin
{
    [SerializeField] private Image Chara;
    [SerializeField] private Image RealAnimal;
    [SerializeField] private Image SkillName;

    public void Init(BallEntity Entity, BallType Type)
    {
        Chara.sprite = GRResourceCommon.LoadSprite(Type.ObtainCutinPath() + Entity.StoryImage);
        // The null checks let one script serve cut-in prefabs that leave SkillName or RealAnimal
        // unassigned.
        if (SkillName != null)
        {
            SkillName.sprite = GRResourceCommon.LoadSprite(ResourcesData.SkillTextPath + Entity.SkillNameImage);
        }
        if (RealAnimal != null)
        {
            RealAnimal.sprite = GRResourceCommon.LoadSprite(ResourcesData.RealAnimalPath + Entity.SkillRealImage);
        }
    }
}
