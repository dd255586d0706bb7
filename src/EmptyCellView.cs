/*
 * Loads the empty-cell prefab, instantiates it under the given parent and returns it hidden, so it
 * can serve as the template the scroller takes empty cells from.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class EmptyCellView : EnhancedScrollerCellView
{
    private const string EmptyCellPrefabPath = "Prefabs/Scene/UI/00_Component/ScrollView/EmptyCellView";

    public static EmptyCellView LoadInstance( Transform parent )
    {
        GameObject EmptyCellPrefab = GRResourceCommon.LoadPrefab( EmptyCellPrefabPath );
        EmptyCellView EmptyCell = GameObject.Instantiate( EmptyCellPrefab ).GetComponent<EmptyCellView>();

        EmptyCell.transform.SetParent( parent );
        EmptyCell.gameObject.SetActive( false );

        return EmptyCell;
    }
}
