/*
 * Shows one table row of item thumbnails. InitializeCache instantiates one item thumb per anchor
 * in OriginalItemThumbs and keeps the option container. ApplyModel then fills slot i from
 * Model.Items[i] and hides slots past the end of Items or holding null. Each filled slot goes to
 * the shared base helper, which sets up its count, tap and gray-out.
 */
using UnityEngine;

public class ItemsCellView : ThumbsCellViewBase
{
    [SerializeField]
    private CellOriginStorage OriginalItemThumbs;

    [SerializeField]
    [HideInInspector]
    private ItemThumb[] Thumbs;

    [SerializeField]
    [HideInInspector]
    private ReusableScrollOptionContainer OptionContainer;

    private ScrollCellEventWrapper EventWrapper;

    private const string ItemPrefabPath = "Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb";

    public override void InitializeCache( ReusableScrollOptionContainer OptionContainer )
    {
        OriginalItemThumbs.OriginalPrefabPath = ItemPrefabPath;

        Thumbs = LoadCacheArray<ItemThumb>( OriginalItemThumbs );

        // The parameter shadows the field, hence this.; ApplyModel later passes the stored
        // container to the base helper.
        this.OptionContainer = OptionContainer;

        gameObject.SetActive( false );
    }

    public void ApplyModel( ItemsCellModel Model , ScrollCellEventWrapper EventWrapper , TableNumberModel NumberModel )
    {
        for ( int Index = 0; Index < Thumbs.Length; Index++ )
        {
            ItemThumb Thumb = Thumbs[Index];

            if ( Model.Items.Length - 1 < Index || Model.Items[Index] == null )
            {
                Thumb.gameObject.SetActive( false );
            }
            else
            {
                Thumb.transform.localPosition = Vector3.zero;
                Thumb.gameObject.SetActive( true );

                IndexedItemContainer ItemContainer = Model.Items[Index];

                ApplyEntityToItemThumb( ItemContainer , Thumb , NumberModel , EventWrapper , OptionContainer );
            }
        }
    }
}
