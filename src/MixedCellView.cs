/*
 * Shows one table row whose slots can each hold either a ball or an item. Each slot is a
 * MixedThumbContainer carrying one thumb of each kind. InitializeCache builds the containers and
 * their inner thumbs. ApplyModel activates the matching thumb for each entity and configures it
 * through the base helpers.
 */
using UnityEngine;

public class MixedCellView : ThumbsCellViewBase
{
    [SerializeField]
    private CellOriginStorage OriginalBallThumbs;

    [SerializeField]
    [HideInInspector]
    private MixedThumbContainer[] Thumbs;

    [SerializeField]
    [HideInInspector]
    private ReusableScrollOptionContainer OptionContainer;

    public override void InitializeCache( ReusableScrollOptionContainer OptionContainer )
    {
        // Each anchor receives a container prefab, which then loads its own ball and item thumbs
        // beneath it.
        OriginalBallThumbs.OriginalPrefabPath = "Prefabs/Scene/UI/00_Component/Thumb/MixedThumbContainer";

        this.OptionContainer = OptionContainer;

        Thumbs = LoadCacheArray<MixedThumbContainer>( OriginalBallThumbs );

        foreach ( var container in Thumbs )
        {
            if ( container )
            {
                container.LoadCache();
            }
        }

        gameObject.SetActive( false );
    }

    public void ApplyModel( MixedCellModel Model , ScrollCellEventWrapper EventWrapper , TableNumberModel NumberModel )
    {
        for ( int Index = 0; Index < Thumbs.Length; Index++ )
        {
            MixedThumbContainer Container = Thumbs[Index];
            // Slots that LoadCacheArray left null are skipped.
            if ( !Container )
            {
                continue;
            }


            if ( Model.Entities.Length - 1 < Index || Model.Entities[Index] == null )
            {
                Container.gameObject.SetActive( false );
            }
            else
            {
                Container.gameObject.SetActive( true );
                Container.transform.localPosition = Vector3.zero;

                var Entity = Model.Entities[Index];

                // A ball wins when both are set; an entity with neither leaves the container shown
                // with its previous thumb state.
                if ( Entity.Ball != null )
                {
                    Container.Switch( true );
                    ApplyEntityToBallThumb( Entity.Ball , Container.Ball , NumberModel , EventWrapper , OptionContainer );
                }
                else if ( Entity.Item != null )
                {
                    Container.Switch( false );
                    ApplyEntityToItemThumb( Entity.Item , Container.Item , NumberModel , EventWrapper , OptionContainer );
                }
            }
        }
    }
}
