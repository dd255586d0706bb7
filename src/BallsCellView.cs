/*
 * Shows one table row of ball thumbnails, with an optional rank icon over each slot.
 * InitializeCache builds the thumb instances once from the CellOriginStorage anchors, and adds
 * rank icons only when the option container's table data has IsShowToppaIcon set. ApplyModel then
 * fills slot i from Model.Balls[i] each time the cell is reused. Slots past the end of Balls, or
 * holding null, are hidden, so a short row shows only its filled slots.
 */
using System;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class BallsCellView : ThumbsCellViewBase
{
    [SerializeField]
    private CellOriginStorage OriginalBallThumbs;

    [SerializeField]
    private CellOriginStorage OriginalRankIcons;

    [SerializeField]
    [HideInInspector]
    private CommonBallThumb[] Thumbs;

    [SerializeField]
    [HideInInspector]
    private RankElement[] Icons;

    [SerializeField]
    [HideInInspector]
    private ReusableScrollOptionContainer _optionContainer;

    private const string BallPrefabPath = "Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumb";
    private const string RankPrefabPath = "Prefabs/Scene/UI/04_LimitBreak/Icon_LimitBreak";

    public override void InitializeCache( ReusableScrollOptionContainer OptionContainer )
    {
        // The paths must be set before LoadCacheArray runs, because it reads OriginalPrefabPath
        // from the storage.
        OriginalBallThumbs.OriginalPrefabPath = BallPrefabPath;
        OriginalRankIcons.OriginalPrefabPath = RankPrefabPath;

        Thumbs = LoadCacheArray<CommonBallThumb>( OriginalBallThumbs );

        _optionContainer = OptionContainer;

        gameObject.SetActive( false );

        if ( _optionContainer == null ) return;

        if ( _optionContainer.TableData.IsShowToppaIcon )
        {
            // Icons stays unset when the flag is off; ApplyModel checks the same flag before it
            // touches Icons.
            Icons = LoadCacheArray<RankElement>( OriginalRankIcons );
        }
    }

    public void ApplyModel( BallsCellModel Model ,ScrollCellEventWrapper EventWrapper, TableNumberModel NumberModel )
    {
        for ( int Index = 0; Index < Thumbs.Length; Index++ )
        {
            CommonBallThumb Thumb = Thumbs[Index];

            // Example: with 5 thumbs and 3 balls, Length - 1 is 2, so slots 3 and 4 are hidden.
            if ( Model.Balls.Length - 1 < Index || Model.Balls[Index] == null )
            {
                Thumb.gameObject.SetActive( false );
            }
            else
            {
                Thumb.transform.localPosition = Vector3.zero;
                Thumb.gameObject.SetActive( true );

                PlayerBallEntity PlayerBall = Model.Balls[Index];

                ApplyEntityToBallThumb( PlayerBall , Thumb , NumberModel , EventWrapper , _optionContainer );
            }
        }

        if ( !_optionContainer.TableData.IsShowToppaIcon )
        {
            return;
        }

        for ( int Index = 0; Index < Icons.Length; Index++ )
        {
            RankElement Icon = Icons[Index];

            if ( Model.Balls.Length - 1 < Index || Model.Balls[Index] == null )
            {
                Icon.gameObject.SetActive( false );
            }
            else
            {
                Icon.transform.localPosition = Vector3.zero;
                Icon.gameObject.SetActive( true );

                PlayerBallEntity PlayerBall = Model.Balls[Index];

                // Each icon shows the Toppa value of the ball at the same slot index.
                Icon.SetRank( PlayerBall.Toppa );
            }
        }
    }
}
