/*
 * Supplies the current area's stage list to a GREnhancedScroller, acting as its delegate.
 * Initialize creates one hidden template per cell kind. ReloadModel rebuilds the flat list of cell
 * models from the stage service and reloads the scroller. The delegate methods then map each
 * model's type to a fixed height and to a recycled view of the matching template. Models is null
 * until ReloadModel runs, so the scroller must not ask for cells before then.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StageSelectTableModel : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField]
    private GREnhancedScroller Scroller;

    private List<BaseReusableCellModel> Models;

    private StageBattleCellView BattleCellViewOrigin;
    private StageScenarioCellView ScenarioCellViewOrigin;
    private EmptyCellView EmptyCellViewOrigin;

    private const float ScenarioCellHeight = 110f;
    private const float BattleCellHeight = 144f;
    private const float EmptyCellHeight = 80f;

    private const string BattleCellPrefabPath = "Prefabs/Scene/UI/01_Quest/SelectStage/Battle";
    private const string ScenarioPrefabPath = "Prefabs/Scene/UI/01_Quest/SelectStage/Scenario";

    private const string StageScenarioType = "Scenario";

    public void Initialize()
    {
        Scroller.Delegate = this;

        BattleCellViewOrigin = InitializeCache<StageBattleCellView>( BattleCellPrefabPath , ref BattleCellViewOrigin );
        // Battle cells need their reward thumbs, so the thumbs are created on the template right
        // after it is loaded.
        BattleCellViewOrigin.LoadThumbCache();

        ScenarioCellViewOrigin = InitializeCache<StageScenarioCellView>( ScenarioPrefabPath , ref ScenarioCellViewOrigin );
        EmptyCellViewOrigin = EmptyCellView.LoadInstance( transform );
    }

    public void ReloadModel( bool ResetPosition = false )
    {
        // After the first call, the list is cleared in place rather than replaced.
        if ( Models != null )
        {
            Models.Clear();
        }
        else
        {
            Models = new List<BaseReusableCellModel>();
        }

        List<PlayerStageEntity> StageList = SVC.Stage.GetSameAreaStageList( SVC.Block.AreaId );

        // Unlocked stages come in descending Id order, and their ids are mapped to stage entities
        // for the current stage type.
        List<StageEntity> ClearedStageList = StageList
            .Where( playerStage => playerStage.State != StageState.Lock )
            .OrderByDescending( playerStage => playerStage.Id )
            .Select( playerStage => SVC.Entity.GetStageEntity( playerStage.PlayerStageId, SVC.Stage.StageTypeValue ) )
            .ToList();

        // The lowest-Id locked stage, if any, is the next one to clear, and it goes to the top.
        // Example: stages 1 to 5 with 4 and 5 locked give 4, 3, 2, 1, then the empty cell.
        List<StageEntity> NextClearableStageList = StageList
            .Where( playerStage => playerStage.State == StageState.Lock )
            .OrderBy( playerStage => playerStage.Id )
            .Select( playerStage => SVC.Entity.GetStageEntity( playerStage.PlayerStageId, SVC.Stage.StageTypeValue ) )
            .Take( 1 )
            .ToList();

        if ( NextClearableStageList.Count != 0 )
        {
            ClearedStageList.Insert( 0 , NextClearableStageList.First() );
        }

        ClearedStageList.ForEach( stage =>
        {
            // Only the exact type string Scenario makes a story cell; every other type gets a
            // battle cell.
            if (stage.Type == StageScenarioType)
            {
                var ScenarioModel = new StageScenarioCellModel( stage );
                Models.Add( ScenarioModel );
            }
            else
            {
                var BattleModel = new StageBattleCellModel( stage );
                Models.Add( BattleModel );
            }
        } );

        // A trailing empty cell ends every list, even when the area has no stages.
        Models.Add( new CommonEmptyCellModel() );

        if ( ResetPosition )
        {
            Scroller.ReloadData();
        }
        else
        {
            Scroller.ReloadDataWithNoResize();
        }
    }

    /// <summary>
    /// Loads the prefab, instantiates it under this object, and stores the hidden T both in Origin
    /// and as the return value.
    /// </summary>
    private T InitializeCache<T>( string Path , ref T Origin ) where T : MonoBehaviour
    {
        var CellOriginalPrefab = GRResourceCommon.LoadPrefab( Path );
        Origin = GameObject.Instantiate( CellOriginalPrefab ).GetComponent<T>();
        Origin.transform.SetParent( transform );
        Origin.gameObject.SetActive( false );
        return Origin;
    }

    #region IEnhancedScrollerDelegate

    /// <summary>
    /// The count includes the trailing empty cell.
    /// </summary>
    public int GetNumberOfCells( EnhancedScroller scroller )
    {
        return Models.Count;
    }

    public float GetCellViewSize( EnhancedScroller scroller , int dataIndex )
    {
        var Model = Models[dataIndex];

        if ( Model is StageBattleCellModel )
        {
            return BattleCellHeight;
        }

        if ( Model is StageScenarioCellModel )
        {
            return ScenarioCellHeight;
        }

        if ( Model is CommonEmptyCellModel )
        {
            return EmptyCellHeight;
        }

        // Unknown model types get zero height.
        return 0;
    }

    public EnhancedScrollerCellView GetCellView( EnhancedScroller scroller , int dataIndex , int cellIndex )
    {
        var Model = Models[dataIndex];
        // A null entry yields no view.
        if ( Model == null )
        {
            return null;
        }

        var model = Model as StageBattleCellModel;
        if ( model != null )
        {
            var view = scroller.GetCellView( BattleCellViewOrigin ) as StageBattleCellView;
            view.gameObject.SetActive( true );
            view.ApplyModel( model );

            return view;
        }

        var scenarioModel = Model as StageScenarioCellModel;
        if ( scenarioModel != null )
        {
            var ScenarioView = scroller.GetCellView( ScenarioCellViewOrigin ) as StageScenarioCellView;
            ScenarioView.gameObject.SetActive( true );
            ScenarioView.ApplyModel( scenarioModel );

            return ScenarioView;
        }

        // Every other model, including CommonEmptyCellModel, falls through to the empty template.
        var EmptyView = scroller.GetCellView( EmptyCellViewOrigin );
        EmptyView.gameObject.SetActive( true );
        return EmptyView;
    }

    #endregion
}
