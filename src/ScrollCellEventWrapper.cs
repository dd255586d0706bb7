/*
 * Bundles a thumb-selection callback with gray-out predicates for ball and item entities.
 */
using System;

public struct ScrollCellEventWrapper
{
    public Action<CommonThumb> ThumbSelectEvent;

    public Func<PlayerBallEntity,bool> BallGrayOutFunc;

    public Func<PlayerItemEntity, bool> ItemGrayOutFunc;
}
