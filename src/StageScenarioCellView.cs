/*
 * Cell for a story stage. Selecting it starts the story named by the stage's ScenarioKey, passing
 * MainScene.None, and then unlocks the next stage in its area.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class StageScenarioCellView : EnhancedScrollerCellView
{
    [SerializeField]
    private CellStage CellStage;

    [SerializeField]
    private CharaPositionAdjuster Adjuster;
    
    public void ApplyModel( StageScenarioCellModel Model )
    {
        CellStage.Init( Model.StageEntity );
        CellStage.Event = () => OnSelectStage( Model.StageEntity );

        Adjuster.AdjustByGaze();
    }

    private void OnSelectStage( StageEntity Entity )
    {
        StoryEntity StoryEntity = SVC.Entity.GetStoryEntity( Entity.ScenarioKey );
        SVC.Story.StartStory( StoryEntity.Key , GRSceneManager.MainScene.None );
        SVC.Stage.UnLockNextStage( Entity.AreaId , Entity.StageId );
    }
}
