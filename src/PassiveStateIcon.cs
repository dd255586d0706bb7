/*
 * Feeds two blinking displays from a passive skill list: one cycles each skill's detail icon path,
 * the other each skill's turn count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PassiveStateIcon : MonoBehaviour {
    [SerializeField]
    BlinkManyImage BlinkIcon;
    [SerializeField]
    BlinkManyTextPro BlinkText;

    public void Init(List<PassiveSkill> SkillList) {
        // A null or empty list hides both displays and leaves their lists unchanged.
        if (SkillList == null || SkillList.Count == 0) {
            BlinkIcon.Hide();
            BlinkText.Hide();
            return;
        }

        // Skills with an empty icon name are dropped, so the icon list can be shorter than the
        // text list.
        var IconList = SkillList.Select(skill => skill.GetDetailTypeIcon())
                            .Where(icon => icon != string.Empty)
                            .Select(icon => ResourcesData.DetailSkillIconPath + icon)
                            .ToList();
        // Turns become rich text, e.g. 3 becomes 3<size=16>TURN</size>.
        var TextList = SkillList.Select(skill => skill.Turn).Select(turn => turn + "<size=16>TURN</size>")
                            .ToList();

        BlinkIcon.TextList = IconList;
        BlinkText.TextList = TextList;
    }
}
