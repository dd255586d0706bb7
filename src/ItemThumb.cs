/*
 * Item thumbnail that loads its image, count, rarity stars and optional top and bottom captions
 * from the item's master entity, and opens an item popup on ShowDetail. It can be set up from an
 * indexed container, which also supplies the count and index, or straight from a master entity.
 * Equality with another item thumb compares the container items' ItemKey, so that check needs
 * Container set on both thumbs.
 */
using System;
using UnityEngine;
using TMPro;

public class ItemThumb : CommonThumb {
    [SerializeField]
    TextMeshProUGUI Count;
    [SerializeField]
    TextMeshProUGUI TextTop;
    [SerializeField]
    TextMeshProUGUI TextBottom;
    [SerializeField]
    GameObject Shadow;
    [SerializeField]
    GameObject Line;
	
	ItemEntity MasterEntity;
	int ItemCount;
    int Index;
    bool ActiveCountText;

	public IndexedItemContainer Container { get; set; }

    /// <summary>
    /// The container overload records Container and Index, then reuses the entity overload;
    /// Container and Index are only set here.
    /// </summary>
    public void Init(IndexedItemContainer Container, int Index, bool ActiveCountText) {
        base.Init();
        this.Container = Container;
        MasterEntity = this.Container.Item.GetItemEntity();
		ItemCount = this.Container.Item.Count;
        this.Index = Index;
        this.ActiveCountText = ActiveCountText;
        Init(MasterEntity, ItemCount, ActiveCountText);
    }

    public override void Init(ItemEntity Entity, int ItemCount = 0, bool ActiveCountText = false) {
        MasterEntity = Entity;
        this.ItemCount = ItemCount;
        Thumb.sprite = GRResourceCommon.LoadSprite("Textures/Item/" + Entity.ThumbnailImage, false);
        // The count always gets a smaller x prefix, e.g. 3 gives <size=22>x</size>3, and the label
        // is shown only when ActiveCountText is true.
        Count.SetText("<size=22>x</size>" + ItemCount);
        Count.gameObject.SetActive(ActiveCountText);
        Star.SetRank(Entity.Rare);
        // MasterNull marks an unset caption; a set top caption also hides the rarity stars.
        if (Entity.TextTop == GlobalWord.MasterNull) {
            TextTop.gameObject.SetActive(false);
        } else {
            TextTop.gameObject.SetActive(true);
            TextTop.text = Entity.TextTop;
            Star.Hide();
        }
        // Font materials are applied whenever one is named, even when the caption itself is
        // hidden.
        if (Entity.TextTopMaterial != GlobalWord.MasterNull) {
            TextTop.fontMaterial = GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/" + Entity.TextTopMaterial, false);
        }
        if (Entity.TextBottom == GlobalWord.MasterNull) {
            TextBottom.gameObject.SetActive(false);
        } else {
            TextBottom.gameObject.SetActive(true);
            TextBottom.text = Entity.TextBottom;
        }
        if (Entity.TextBottomMaterial != GlobalWord.MasterNull) {
            TextBottom.fontMaterial = GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/" + Entity.TextBottomMaterial, false);
        }       

        Bind();
    }

    public override void HideShadow()
    {
        Shadow.SetActive(false);
    }
    public void AppearLine()
    {
        Line.SetActive(true);
    }

    public override void ShowDetail() {
        if (!IsShowDetail) {
            return;
        }
        var Obj = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.ItemDesc), false));
        // The reward's Count is overwritten with this thumb's count before the popup receives it.
        var Entity = MasterEntity.CommonReward;
        Entity.Count = ItemCount;
        Obj.GetComponent<PopupItem>().Init(Entity, ActiveCountText);
    }

    public override bool IsSameThumb(CommonThumb Thumb) {
        bool isSame = base.IsSameThumb(Thumb);
		if (!isSame) {
			return false;
		}
		ItemThumb ItemThumb = Thumb as ItemThumb;
		if (ItemThumb != null) {
            isSame = (ItemThumb.Container.Item.GetItemEntity().ItemKey == Container.Item.GetItemEntity().ItemKey);
		}
		return isSame;
    }

    public override int GetIndex() {
        return Index;
    }

    public void HideCount() {
        Count.gameObject.SetActive(false);
    }
}
