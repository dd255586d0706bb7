/*
 * Shared base for table-row cells that lay out thumbnails at fixed anchor transforms. Subclasses
 * override InitializeCache to fill in prefab paths and call LoadCacheArray once, which
 * instantiates one prefab copy per anchor. On each reuse they pass a slot's entity to
 * ApplyEntityToBallThumb or ApplyEntityToItemThumb. Those helpers init the thumb, wire its tap to
 * ThumbSelectEvent, show a selection number when NumberModel lists the entity, and decide
 * gray-out.
 */
using EnhancedUI.EnhancedScroller;
using System;
using UnityEngine;

public class ThumbsCellViewBase : EnhancedScrollerCellView, IReusableScrollCell
{
    public virtual void InitializeCache( ReusableScrollOptionContainer OptionContainer ) { }

    /// <summary>
    /// Positions is filled in the Inspector; OriginalPrefabPath is hidden there and set by the
    /// subclass in code.
    /// </summary>
    [Serializable]
    protected struct CellOriginStorage
    {
        public Transform[] Positions;

        [HideInInspector]
        public string OriginalPrefabPath;
    }

    protected T[] LoadCacheArray<T>( CellOriginStorage Storage ) where T : Component
    {
        var ThumbOriginal = GRResourceCommon.LoadPrefab( Storage.OriginalPrefabPath );

        var Num = Storage.Positions.Length;

        T[] Objects = new T[Num];

        for ( int Index = 0; Index < Num; Index++ )
        {
            Transform Position = Storage.Positions[Index];

            var ThumbObject = GameObject.Instantiate( ThumbOriginal );
            ThumbObject.transform.SetParent( Position );
            ThumbObject.transform.localScale = Vector3.one;
            ThumbObject.transform.localPosition = Vector3.zero;

            T Component = ThumbObject.GetComponent<T>();
            // Stops at the first copy that lacks T, so that slot and all later ones stay null.
            if ( Component == null ) break;

            Objects[Index] = Component;
        }

        return Objects;
    }

    protected void ApplyEntityToBallThumb( PlayerBallEntity Entity , CommonBallThumb Thumb , TableNumberModel NumberModel , ScrollCellEventWrapper EventWrapper , ReusableScrollOptionContainer OptionContainer )
    {
        Thumb.Init( Entity );

        // Party membership shows the in-use icon only if the table allows it, and sets
        // interactability from IsTouchIconUse; balls outside any party keep their current
        // interactability.
        bool InParty = SVC.Party.IsInAnyParty( Entity.Id );

        Thumb.SetIconUse( InParty && OptionContainer.TableData.IsShowIconUse );

        if ( InParty )
        {
            Thumb.SetButtonInteractable( OptionContainer.TableData.IsTouchIconUse );
        }

        if ( EventWrapper.BallGrayOutFunc != null )
        {
            Thumb.SetGrayOut( EventWrapper.BallGrayOutFunc( Entity ) );
        }

        // The tap handler passes the thumb itself to ThumbSelectEvent through GRUtil.SafeCall.
        Thumb.ButtonEvent = () => GRUtil.SafeCall( EventWrapper.ThumbSelectEvent , Thumb );

        bool ShowNumberIcon = ShowNumberIconOnBall( Entity , NumberModel );
        Thumb.IconNumber = ShowNumberIcon ? 1 : 0;

        // This call decides the final gray-out: selected balls are never grayed, and otherwise a
        // reached limit or the caller's predicate grays them.
        Thumb.SetGrayOut( IsGrayOutTargetBall( ShowNumberIcon , Entity , NumberModel , EventWrapper.BallGrayOutFunc ) );
    }

    private bool ShowNumberIconOnBall( PlayerBallEntity Entity , TableNumberModel NumberModel )
    {
        if ( NumberModel == null )
        {
            return false;
        }

        // Matches the entity itself in SelectBallList, using PlayerBallEntity's equality.
        return NumberModel.SelectBallList.Contains( Entity );
    }

    private bool IsGrayOutTargetBall( bool ShowNumberIcon , PlayerBallEntity Entity , TableNumberModel NumberModel , Func<PlayerBallEntity , bool> BallGrayOutFunc )
    {
        if ( ShowNumberIcon ) return false;

        if ( NumberModel != null && NumberModel.IsLimit.Value )
        {
            return true;
        }

        if ( BallGrayOutFunc != null && BallGrayOutFunc( Entity ) )
        {
            return true;
        }

        return false;
    }

    protected void ApplyEntityToItemThumb( IndexedItemContainer ItemContainer , ItemThumb Thumb , TableNumberModel NumberModel , ScrollCellEventWrapper EventWrapper , ReusableScrollOptionContainer OptionContainer )
    {
        // The shown count comes from ItemCountData for the item's entity, and IsChunkItem is
        // forwarded to Init.
        int ItemCount = OptionContainer.ItemCountData.GetItemCount( ItemContainer.Item.GetItemEntity() );

        Thumb.Init( ItemContainer , ItemCount , OptionContainer.TableData.IsChunkItem );

        Thumb.ButtonEvent = () => GRUtil.SafeCall( EventWrapper.ThumbSelectEvent , Thumb );

        bool ShowNumberIcon = ShowNumberIconOnItem( ItemContainer , NumberModel );
        Thumb.IconNumber = ShowNumberIcon ? 1 : 0;

        Thumb.SetGrayOut( IsGrayOutTargetItem( ShowNumberIcon , ItemContainer.Item , NumberModel , EventWrapper.ItemGrayOutFunc ) );
    }

    private bool IsGrayOutTargetItem( bool ShowNumberIcon , PlayerItemEntity Entity , TableNumberModel NumberModel , Func<PlayerItemEntity , bool> ItemGrayOutFunc )
    {
        // Same order as for balls: selection wins, then the limit, then ItemGrayOutFunc.
        if ( ShowNumberIcon ) return false;

        if ( NumberModel != null && NumberModel.IsLimit.Value )
        {
            return true;
        }

        if ( ItemGrayOutFunc != null && ItemGrayOutFunc( Entity ) )
        {
            return true;
        }

        return false;
    }

    private bool ShowNumberIconOnItem( IndexedItemContainer entity , TableNumberModel NumberModel )
    {
        if ( NumberModel == null )
        {
            return false;
        }

        // Items are matched by their Index, so two entries of the same item count as selected
        // separately.
        return NumberModel.SelectItemList.Exists( item => item.Index == entity.Index );
    }
}
