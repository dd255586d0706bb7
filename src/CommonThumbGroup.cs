/*
 * Fills a row of prepared slots with thumbnails for a model's selected balls, followed by its
 * selected items. Each filled slot gets a new thumb instance from a loaded prefab and is switched
 * on, and the light object at the same index is switched on too.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CommonThumbGroup : MonoBehaviour {
    [SerializeField]
    List<GameObject> ThumbObjectList;
    [SerializeField]
    List<GameObject> LightObjectList;

    public void Init(TableNumberModel NumberModel) {
        var OriginBallThumb = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumb", false);
        var OriginItemThumb = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb", false);
        // ObjectIndex runs on across both loops, so items take the slots after the balls: with 2
        // balls and 1 item, slots 0 and 1 hold balls and slot 2 holds the item. Both slot lists
        // need at least as many entries as balls plus items.
        int i = 0;

        // ボールを入れる
        int ObjectIndex = 0;
        var BallList = NumberModel.SelectBallList;
        for (i = 0; i < BallList.Count; i++) {
            var ball = BallList[i];
            var Thumb = Instantiate(OriginBallThumb, ThumbObjectList[ObjectIndex].transform);
            ThumbObjectList[ObjectIndex].SetActive(true);
            CommonBallThumb b = Thumb.GetComponent<CommonBallThumb>();
            b.Init(ball);
            LightObjectList[ObjectIndex].SetActive(true);
            ObjectIndex++;
        }

        // アイテムを入れる
        var ItemList = NumberModel.SelectItemList;
        for (i = 0; i < ItemList.Count; i++) {
            var Item = ItemList[i];
            var Thumb = Instantiate(OriginItemThumb, ThumbObjectList[ObjectIndex].transform);
            ThumbObjectList[ObjectIndex].SetActive(true);
            ItemThumb b = Thumb.GetComponent<ItemThumb>();
            // Item thumbs here show no count, since 0 is passed and the count text stays hidden.
            b.Init(Item.Item.GetItemEntity(), 0, false);
            LightObjectList[ObjectIndex].SetActive(true);
            ObjectIndex++;
        }
    }
}
