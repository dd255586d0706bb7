/*
 * Abstract base for thumbnail cells. It holds the shared serialized widgets, the toggles for lock,
 * gray-out, stamp and outline, and the tap wiring. CreatePrefab builds a ball or item thumb from a
 * reward entry and initializes it when the master data is found. Subclasses call Bind after
 * setting their sprites. Bind routes a tap to ButtonEvent when one is set, or to the virtual
 * ShowDetail otherwise, and routes a long press to ShowDetail.
 */
using DG.Tweening;
using System;
using System.Linq;
using TMPro;
using UniRx;

using UnityEngine;
using UnityEngine.UI;

public abstract class CommonThumb : MonoBehaviour, ICloneable
{
    public enum ElementType
    {
        Ball,
        Item
    }

    /// <summary>
    /// IsSameThumb checks this together with GetIndex, so two thumbs with the same index but
    /// different types count as different.
    /// </summary>
    [SerializeField] private ElementType _Type;

    [SerializeField] protected Image Thumb;
    [SerializeField] protected Image BgImage;
    [SerializeField] protected Image CellImage;
    [SerializeField] protected RankElement Star;
    [SerializeField] private GameObject Lock;
    [SerializeField] private GameObject GrayOut;
    [SerializeField] protected Button Button;
    [SerializeField] protected GameObject Already;
    [SerializeField] private GameObject AroundWhiteLine;
    [SerializeField] private LongTouchEventPanel LongTouchEventPanel;

    public ElementType Type
    {
        get { return _Type; }
        set { _Type = value; }
    }

    /// <summary> メソッド持たせてんのきもいからしゅっとく </summary>
    public Action ButtonEvent { get; set; }

    [SerializeField] private bool _IsShowDetail = true;

    public bool IsShowDetail
    {
        get { return _IsShowDetail; }
        set
        {
            _IsShowDetail = value;
            // Turning details off also disables the button, so taps stop reaching the click
            // handler.
            Button.interactable = _IsShowDetail;
        }
    }

    [SerializeField] private bool _UseLongTouchEvent = true;

    public bool UseLongTouchEvent
    {
        get { return _UseLongTouchEvent; }
        set { this._UseLongTouchEvent = value; }
    }

    [SerializeField] private bool _UseTouchEvent = true;

    public bool UseTouchEvent
    {
        get { return _UseTouchEvent; }
        set { this._UseTouchEvent = value; }
    }

    [SerializeField] private Image Icon_Number;
    /// <summary>
    /// Keeps Bind to a single subscription per instance, even though the Init paths call Bind every
    /// time.
    /// </summary>
    private bool Binded;
    private int _IconNumber;
    protected virtual void Init()
    {
        // Clearing gray-out also re-enables the button.
        SetGrayOut(false);
    }

    public int IconNumber
    {
        get { return _IconNumber; }
        set
        {
            _IconNumber = value;
            // Zero hides the number icon; any other value, negative included, shows it. Only
            // visibility changes here.
            this.Icon_Number.gameObject.SetActive( !(value == 0));
        }
    }

    public static CommonThumb CreatePrefab(CommonRewardEntity Entity, Transform Parent)
    {
        CommonThumb Prefab = null;
        // Only ItemKey.Ball produces a ball thumb; every other reward type goes to the item thumb.
        if (Entity.Type == ItemKey.Ball)
        {
            var Object = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumb");
            var BallThumb = Instantiate(Object, Parent).GetComponent<CommonBallThumb>();
            var Ball = GD.M.BallList.FirstOrDefault(x => x.BallId == Entity.Param);
            // If no master ball matches Param, the thumb is still returned, just left
            // uninitialized.
            if (Ball != null)
            {
                BallThumb.Init(Ball);
            }
            Prefab = BallThumb;
        }
        else
        {
            var Object = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb");
            var ItemThumb = Instantiate(Object, Parent).GetComponent<ItemThumb>();
            var ItemEntity = SVC.Entity.GetItemEntity(Entity.Type);
            if (ItemEntity != null)
            {
                // The reward count is passed with the count text turned on.
                ItemThumb.Init(ItemEntity, Entity.Count, true);
            }
            Prefab = ItemThumb;
        }
        return Prefab;
    }

    public virtual void Init(BallEntity Entity)
    {
    }

    public virtual void Init(ItemEntity Entity,int ItemCount = 0,bool ActiveCountText = false)
    {
    }

    public virtual void HideShadow()
    {
    }

    protected virtual void Bind()
    {
        if (Binded)
        {
            return;
        }
        Binded = true;
        // AddTo ties the subscription to this object's lifetime.
        Button.OnClickAsObservable().Subscribe(_ =>
        {
            // UseTouchEvent is read at tap time, so changing it after Bind still takes effect.
            if (!UseTouchEvent)
            {
                return;
            }
            
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);
            
            if(ButtonEvent == null)
            {
                ShowDetail();
            }
            else
            {
                ButtonEvent();
            }
        }).AddTo(this);

        // UseLongTouchEvent is checked once here. If it is false at Bind time, no long-press
        // handler is ever attached, even if it is turned on later. The check inside the handler
        // covers it being turned off after binding.
        if (!UseLongTouchEvent)
        {
            return;
        }
        LongTouchEventPanel.FillEvent = () => {
            if (!UseLongTouchEvent)
            {
                return;
            }

            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);

            ShowDetail();
        };
    }

    /// <summary>
    /// それぞれ好きな詳細を呼べるように
    /// </summary>
	public virtual void ShowDetail()
    {
    }

    public virtual bool IsSameThumb(CommonThumb Thumb)
    {
        return Thumb.GetIndex() == GetIndex() && Thumb.Type == Type;
    }
    public abstract int GetIndex();
    public void SetActiveCellImage(bool Active)
    {
        CellImage.gameObject.SetActive(Active);
    }

    public void SetGrayOut(bool IsGrayOut)
    {
        GrayOut.SetActive(IsGrayOut);
        // Gray-out, lock and SetButtonInteractable all write the same flag, so whichever of them
        // runs last decides whether the button works.
        SetButtonInteractable(!IsGrayOut);
    }

    public void SetLock(bool IsLock)
    {
        Lock.SetActive(IsLock);
        // Locking hides the thumbnail behind the lock object.
        Thumb.gameObject.SetActive(!IsLock);
        SetButtonInteractable(!IsLock);
    }

    public void SetAlready(bool IsAlready)
    {
        if (IsAlready)
        {
            Already.SetActive(true);
            // The stamp is shown with the Item_Stamp animation skipped rather than played.
            GetComponent<BaseAnimator>().SkipAnimation("Item_Stamp");
        }
        else
        {
            Already.SetActive(false);
        }
    }

    public void SetVisibleAroundWhiteLine(bool Visible)
    {
        AroundWhiteLine.SetActive(Visible);
    }

    public void SetButtonInteractable(bool Interactable)
    {
        Button.interactable = Interactable;
    }

    [SerializeField] private TextMeshProUGUI Description;
    public void SetDescription(StageRewardEntity Info)
    {
        // MasterNull marks an empty description. In that case nothing changes, so a description
        // set earlier stays visible.
        if (Info.Description != GlobalWord.MasterNull)
        {
            Description.gameObject.SetActive(true);
            Description.text = Info.Description;
            // The font material is looked up by the color name under Fonts/TextMeshPro/.
            Description.fontMaterial = GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/" + Info.DescriptionColor, false);
            GetComponent<BaseAnimator>().Play("Flashing" , null);
        }
    }

    public object Clone()
    {
        // MemberwiseClone is shallow: the clone shares the same serialized references and
        // ButtonEvent as the original.
        var Obj = MemberwiseClone();
        return Obj;
    }
}
