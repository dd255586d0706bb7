/*
 * Builds the level-up message by comparing a ball before and after enhancement. It adds a level
 * line and a skill-level line only for values that changed. A kemo point reward line is added only
 * when the ball level changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLevelUp : BasePopup
{
    [SerializeField]
    private Text Text_Level;

    public void Init(PlayerBallEntity BeforeEntity, PlayerBallEntity AfterEntity)
    {
        var text = string.Empty;
        var isBallLevelUp = BeforeEntity.Level != AfterEntity.Level;
        if (isBallLevelUp)
        {
            text += "Lvが" + BeforeEntity.Level + "⇒" + AfterEntity.Level + "になった！\n";
        }

        if (BeforeEntity.SkillLevel != AfterEntity.SkillLevel)
        {
            text += "わざLvが" + BeforeEntity.SkillLevel + "⇒" + AfterEntity.SkillLevel + "になった！";
            // The line break is added only when a kemo point line follows. If only the skill level
            // changed, for example 2⇒3, the text ends without a trailing newline.
            if (isBallLevelUp)
            {
                text += "\n";
            }
        }

        if (isBallLevelUp)
        {
            text += "けもP " + SVC.Ball.GetKemoPointFromLevelUp(BeforeEntity, AfterEntity) + "ポイントGET！";
        }

        Text_Level.text = text;
    }
}
