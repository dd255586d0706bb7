/*
 * Shows how many of one item a limit-break step needs against how many the player holds, together
 * with the item's image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemToppaElement : MonoBehaviour {
    [SerializeField]
    public Text Text_NecessaryCount;
    [SerializeField]
    public Text Text_PossessionCount;
    [SerializeField]
    public Image Item;

    int NeedCount;
    int HasCount;

    public void Init(BallLimitEntity Entity) {
        var Master = SVC.Entity.GetItemEntity(Entity.Type);
        var PlayerEntity = SVC.Entity.GetPlayerItemEntity(Entity.Type);
        NeedCount = Entity.Count;
        // Counts are captured at Init and IsEnoughItem compares these stored values, so needing 5
        // with 5 held is enough, but needing 5 with 3 held is not.
        HasCount = PlayerEntity.Count;
        Text_NecessaryCount.text = NeedCount.ToString();
        Text_PossessionCount.text = HasCount.ToString();
        Item.sprite = GRResourceCommon.LoadSprite("Textures/Item/" + Master.ThumbnailImage, false);
    }

    public bool IsEnoughItem() {
        return NeedCount <= HasCount;
    }
}
