/*
 * Holds one ball thumb and one item thumb under separate wrapper transforms, and shows exactly one
 * of them at a time. LoadCache must run before Switch, since Switch uses both Ball and Item.
 */
using UnityEngine;

public class MixedThumbContainer : MonoBehaviour
{
    [SerializeField]
    private Transform BallWrapper;

    [SerializeField]
    private Transform ItemWrapper;

    [HideInInspector]
    public CommonBallThumb Ball;

    [HideInInspector]
    public ItemThumb Item;

    private const string BallThumbPath = "Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumb";
    private const string ItemThumbPath = "Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb";

    public void LoadCache()
    {
        Ball = Load<CommonBallThumb>( BallThumbPath , BallWrapper );
        Item = Load<ItemThumb>( ItemThumbPath , ItemWrapper );
    }

    /// <summary>
    /// Instantiates the prefab at Path under Parent with unit scale, and returns its T component,
    /// or null when the prefab has none.
    /// </summary>
    private T Load<T>( string Path , Transform Parent ) where T : Component
    {
        var ThumbOriginal = GRResourceCommon.LoadPrefab( Path );
        var ThumbObject = GameObject.Instantiate( ThumbOriginal );
        ThumbObject.transform.SetParent( Parent );
        ThumbObject.transform.localScale = Vector3.one;
        ThumbObject.transform.localPosition = Vector3.one;

        T Component = ThumbObject.GetComponent<T>();
        if ( !Component )
        {
            return null;
        }

        return Component;
    }

    public void Switch( bool IsBall )
    {
        // Passing true shows the ball and hides the item; false does the reverse.
        Ball.gameObject.SetActive( IsBall );
        Item.gameObject.SetActive( !IsBall );
    }
}
