/*
 * Ball thumbnail cell with two setup paths. Init(PlayerBallEntity) is for an owned ball: it shows
 * the level and rarity and clears the new flag once shown. Init(BallEntity) wraps a master ball as
 * its level-1 parameters and hides the level. Both paths go through the private Init, which loads
 * the thumbnail, rarity background and type icon and binds the tap handlers once. ShowDetail opens
 * the ball detail popup and hides its functional buttons for non-owned balls.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonBallThumb : CommonThumb
{
    [SerializeField] private Image _Ball_SelectFlame;
    [SerializeField] private Image Icon_Type;
    [SerializeField] protected Image New;

    [SerializeField] private BallLevel _Level;
    [SerializeField] private GameObject Icon_Use;

    [SerializeField] private GameObject BallBg;
    private PopupOutGameBallDetail.BtnType _BallDetailBtnType;

    public Image Ball_SelectFlame
    {
        get { return _Ball_SelectFlame; }
        private set { this._Ball_SelectFlame = value; }
    }

    public PlayerBallEntity Entity { get; set; }
    public BallLevel Level
    {
        get { return _Level; }
        set { _Level = value; }
    }

    /// <summary>
    /// Set true only by the PlayerBallEntity overload; ShowDetail reads it to decide whether the
    /// popup keeps its functional buttons.
    /// </summary>
    private bool IsPlayerData;

    // ボールのボタン処理の仕方を変更する
    public PopupOutGameBallDetail.BtnType BallDetailBtnType
    {
        get { return _BallDetailBtnType; }
        set { this._BallDetailBtnType = value; }
    }

    public virtual void Init(PlayerBallEntity Entity)
    {
        IsPlayerData = true;
        // Entity must be assigned before the shared Init, which reads it to pick the sprites.
        this.Entity = Entity;
        Init();

        Level.Init(Entity, false);
        Level.SetVisible(true);

        Star.SetRank(Entity.GetBallEntity().Rare);

        UpdateNewBadge(Entity);
    }

    public override void Init(BallEntity Entity)
    {
        IsPlayerData = false;
        // Turns the master entity into its level-1 player form, so Entity, GetIndex and ShowDetail
        // work the same way for both overloads.
        this.Entity = SVC.Ball.GetParamFromLevel(1, Entity);
        Init();
        Level.SetVisible(false);
        Star.SetRank(Entity.Rare);
    }

    private void Init()
    {
        base.Init();

        var BallEntity = Entity.GetBallEntity();

		// The thumbnail sprite is instantiated as its own copy. The background name gets the
		// rarity appended, so Rare 3 loads K_BallBack03.
		Thumb.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BallPath + BallEntity.ThumbnailImage));
        BgImage.sprite = GRResourceCommon.LoadSprite(ResourcesData.SkillIconPath + "K_BallBack0" + BallEntity.Rare);
        Icon_Type.sprite = GRResourceCommon.LoadSprite(SVC.Ball.GetTypeIcon(BallEntity));
        Bind();
    }

    public override void HideShadow()
    {
        BallBg.SetActive(false);
    }

    public override void ShowDetail()
    {
        if(!IsShowDetail)
        {
            return;
        }
		var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.OutGameBallDetail))).GetComponent<PopupOutGameBallDetail>();
        popup.Init(Entity , _BallDetailBtnType);

        if (!IsPlayerData)
        {
            popup.HideFunctionalButtons();
        }
    }

    public override int GetIndex()
    {
        return Entity.Id;
    }

    public void SetIconUse(bool IsUse)
    {
        if(IsUse)
        {
            // Marking the ball as in use also hides the new badge; passing false leaves the badge
            // as it is.
            New.gameObject.SetActive(false);
        }

        Icon_Use.SetActive(IsUse);
    }

    public void SetNumberToLevel(int Number)
    {
    }

    protected virtual void UpdateNewBadge(PlayerBallEntity Entity)
    {
        // Showing the badge consumes it: IsNew is reset to 0 on the entity, so a later Init with
        // the same entity object will not show it again.
        if (Entity.IsNew == 1)
        {
            Entity.IsNew = 0;
            New.gameObject.SetActive(true);
        }
    }

    public void SetSimpleThumb(bool IsSimple)
    {
        CellImage.gameObject.SetActive(!IsSimple);
    }

    public void SetVisiblePlayerInfo(bool Visible)
    {
        Level.SetVisible(Visible);
        Star.gameObject.SetActive(Visible);
    }
}
