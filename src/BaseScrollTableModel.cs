/*
 * Abstract MonoBehaviour base for scrolling thumb tables. Callers plug in a selection callback, a
 * post-update callback, ball and item filter and gray-out predicates, sort settings and a
 * TableNumberModel, and each subclass implements the rebuild and reload.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public abstract class BaseScrollTableModel : MonoBehaviour, ITable
{
    public Action<CommonThumb> ThumbSelectEvent { get; set; }
    public Action<int> UpdateTalbeAfterEvent { get; set; }
    public Func<PlayerBallEntity, bool> BallFilterFunc { get; set; }
    public Func<PlayerItemEntity, bool> ItemFilterFunc { get; set; }
    public Func<PlayerBallEntity,bool> BallGrayOutFunc { get; set; }
    public Func<PlayerItemEntity,bool> ItemGrayOutFunc { get; set; }
    public PlayerSortEntity SortEntity { get; set; }
    public TableNumberModel NumberModel { get; set; }

    public abstract void UpdateTable();

    public abstract void ReloadData(bool resetPosition = false);

    public abstract void SetGrayOutAll(bool IsGrayOut);
}
