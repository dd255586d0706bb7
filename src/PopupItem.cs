/*
 * Item detail popup with two setups. One Init shows an owned item: it loads an item thumbnail,
 * shows the owned count and maps the item type to an OK button that hides the popup and changes
 * scene. The other Init shows a reward entry through a shared thumbnail factory and always hides
 * the buttons. The thumbnail is built without shadow, detail view or long-touch handling in both
 * cases.
 */
using UnityEngine;

public class PopupItem : BasePopup
{
    [SerializeField]
    private Transform ThumbnailWrap;
    [SerializeField]
    private GameObject Wrapper;

    private PlayerItemEntity Entity;

    /// <summary>
    /// IsHide drops both buttons and shrinks the frame even when InitOkEvent has set an OK action.
    /// </summary>
    public void Init(PlayerItemEntity Entity, bool IsHide=false)
    {
        this.Entity = Entity;

        var item = Entity.GetItemEntity();

        var prefab = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb");
        var go = Instantiate(prefab, ThumbnailWrap);
        var thumb = go.GetComponent<ItemThumb>();
        thumb.Init(item);
        thumb.HideShadow();
        thumb.IsShowDetail = false;
        thumb.UseLongTouchEvent = false;

        Title.text = item.Name;
        Description.text = item.Description;
        // The owned count is wrapped in rich-text size and color tags so it stands out from the
        // label.
        ThirdText.text = "所持数 : <size=26><color=#734900>" + Entity.Count.ToString() + "</color></size>";
        InitOkEvent(item.ItemType);

        if (IsHide)
        {
            HideButton();
        }
    }

    public void Init(CommonRewardEntity Entity, bool ActiveCountText=false)
    {
        // Name and description come from the reward service, looked up by the entry's type and
        // parameter rather than from an item entity.
        var dto = SVC.Reward.GetCommonRewardDTO(Entity.Type, Entity.Param);
        Title.text = dto.Name;
        Description.text = dto.Description;

        var thumb = CommonThumb.CreatePrefab(Entity, ThumbnailWrap);
        thumb.HideShadow();
        thumb.IsShowDetail = false;
        thumb.UseLongTouchEvent = false;

        // The count is hidden only when the thumbnail is an ItemThumb and ActiveCountText is
        // false; other thumbnail kinds are left as built.
        if (thumb as ItemThumb != null)
        {
            if (!ActiveCountText)
            {
                var itemThumb = thumb as ItemThumb;
                itemThumb.HideCount();
            }
        }

        thumb.SetVisibleAroundWhiteLine(true);

        ThirdText.gameObject.SetActive(false);

        HideButton();
    }

    /// <summary>
    /// Item types not listed here leave OkText and OkEvent as they were on the base popup. LvPower
    /// and SkillLvPower share the same power-up destination.
    /// </summary>
    private void InitOkEvent(ItemType type)
    {
        switch(type)
        {
            case ItemType.ApRecover:
                OkText.text = "ぼうけん";
                OkEvent = UseAPRecoveryItem;
                break;
            case ItemType.LvPower:
            case ItemType.SkillLvPower:
                OkText.text = "強化";
                OkEvent = UsePowerItem;
                break;
            case ItemType.Toppa:
                OkText.text = "限界突破";
                OkEvent = UseToppaItem;
                break;
            case ItemType.Ticket:
                OkText.text = "ガチャ";
                OkEvent = UseGachaTicket;      
                break;
        }
    }
    private void UseAPRecoveryItem()
    {
        Hide();
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectArea);
    }
    private void UsePowerItem()
    {
        Hide();
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.PowerBase);

    }
    private void UseToppaItem()
    {
        Hide();
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.ToppaBase);
    }

    private void UseGachaTicket()
    {
        Hide();
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectGacha);
    }

    /// <summary>
    /// Hides both buttons and sets the wrapper height to 230 while keeping its width, so the frame
    /// shrinks into the space the buttons used.
    /// </summary>
    private void HideButton()
    {
        NoButton.gameObject.SetActive(false);
        OkButton.gameObject.SetActive(false);

        var wrapperSize = Wrapper.GetComponent<RectTransform>().sizeDelta;
        wrapperSize.y = 230;
        Wrapper.GetComponent<RectTransform>().sizeDelta = wrapperSize;
    }
}
