/*
 * Cell for a battle stage in the stage list, showing the stage's first reward as a thumbnail.
 * LoadThumbCache creates one hidden ball thumb and one hidden item thumb as children. ApplyModel
 * picks one of them by reward type and hands it to the CellBattleStage. It also binds selection,
 * which opens party selection for that stage.
 */
using EnhancedUI.EnhancedScroller;
using System.Linq;
using UnityEngine;

public class StageBattleCellView : EnhancedScrollerCellView
{
    [SerializeField]
    private CellBattleStage CellStage;

    [SerializeField]
    [HideInInspector]
    private CommonBallThumb BallThumbCache;

    [SerializeField]
    [HideInInspector]
    private ItemThumb ItemThumbCache;

    private const string BallThumbPath = "Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumb";
    private const string ItemThumbPath = "Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb";

    public void LoadThumbCache()
    {
        var BallThumbOrigin = GRResourceCommon.LoadPrefab( BallThumbPath );
        BallThumbCache = GameObject.Instantiate( BallThumbOrigin , transform ).GetComponent<CommonBallThumb>();
        BallThumbCache.gameObject.SetActive( false );

        var ItemThumbOrigin = GRResourceCommon.LoadPrefab( ItemThumbPath );
        ItemThumbCache = GameObject.Instantiate( ItemThumbOrigin , transform ).GetComponent<ItemThumb>();
        ItemThumbCache.gameObject.SetActive( false );
    }

    public void ApplyModel( StageBattleCellModel Model )
    {
        StageRewardEntity firstRewardEntity = SVC.Reward.GetFirstReward( Model.StageEntity );
        CommonThumb Thumb = null;
        // Ball rewards carry the ball id in Param; other reward types name the item through Type
        // itself.
        if ( firstRewardEntity.Type == ItemKey.Ball)
        {
            var HasBall = GD.M.BallList.FirstOrDefault( x => x.BallId == firstRewardEntity.Param );
            if(HasBall != null)
            {
                BallThumbCache.Init(HasBall);
            }
            Thumb = BallThumbCache;
        }
        else
        {
            var ItemEntity = SVC.Entity.GetItemEntity( firstRewardEntity.Type );
            if(ItemEntity != null)
            {
                // Count is the reward's quantity; Init is skipped when no entity exists for the
                // type.
                ItemThumbCache.Init( ItemEntity , firstRewardEntity.Count, true );
            }
            Thumb = ItemThumbCache;
        }

        Thumb.gameObject.SetActive( true );
        CellStage.Thumb = Thumb;
        CellStage.Init( Model.StageEntity );
        // The closure captures this model's stage, so each reuse rebinds the selection target.
        CellStage.Event = () => OnSelectStage( Model.StageEntity );
    }

    private void OnSelectStage( StageEntity Entity )
    {
        // Block state is filled before the scene change.
        SVC.Block.StageId = Entity.StageId;
        SVC.Block.LoadStageEntity( Entity );
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene( GRSceneManager.MainScene.SelectPartyDeparture );
    }
}
