/*
 * Shows the in-game detail popup for an ally's ball and spreads that ally's passive skills across
 * the icon slots. Only passive skills with a detail icon, a positive turn count and no forever
 * flag are kept. They are then dealt round-robin over the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupInGameBallDetail : BasePopup
{
    [SerializeField]
    private CommonBallDetail Detail;
    [SerializeField]
    private List<PassiveStateIcon> PassiveIconList;

    public void Init(AllyPresenter Ally)
    {
        var Entity = Ally.PlayerBallEntity;
        Detail.Init(Entity);
        var PassiveList = Ally.SkillList
            .Where(skill => skill is PassiveSkill)
            .Select(skill => skill as PassiveSkill)
            .Where(skill => skill.GetDetailTypeIcon() != string.Empty)
            .Where(skill => skill.Turn > 0)
            .Where(skill => !skill.IsForever)
            .ToList();
        var count = PassiveIconList.Count;
        for (var i = 0; i < count; i++)
        {
            // Each slot takes every count-th skill starting at its own index. For example, with 3
            // slots and 7 skills, slot 0 gets skills 0, 3 and 6, slot 1 gets 1 and 4, and slot 2
            // gets 2 and 5.
            var List = PassiveList
                .Select((p, j) => new { Content = p, Index = j })
                .Where(skill => skill.Index % count == i)
                .Select(skill => skill.Content)
                .ToList();
            PassiveIconList[i].Init(List);
        }
    }
}
