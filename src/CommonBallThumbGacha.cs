/*
 * Ball thumbnail for gacha results. It keeps the player entity but draws only the thumbnail and
 * rarity background from the master data. Its tap always opens the ball detail popup limited to
 * the return button. The new badge is not cleared: it follows IsNew on every call, and the
 * CharaNew animation plays when the flag is set.
 */
using UnityEngine.UI;

public class CommonBallThumbGacha : CommonBallThumb
{
    public override void Init(PlayerBallEntity Entity)
    {
        this.Entity = Entity;

        // This calls the override below, so the base level, type icon and gray-out setup of
        // CommonBallThumb are skipped.
        Init(Entity.GetBallEntity());
        Star.SetRank(Entity.GetBallEntity().Rare);
        ButtonEvent = () =>
        {
            var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.OutGameBallDetail))).GetComponent<PopupOutGameBallDetail>();
            popup.Init(Entity, PopupOutGameBallDetail.BtnType.RETURN_ONLY);
        };
    }

    public override void Init(BallEntity Entity)
    {
        Thumb.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BallPath + Entity.ThumbnailImage));
        BgImage.sprite = GRResourceCommon.LoadSprite(ResourcesData.SkillIconPath + "K_BallBack0" + Entity.Rare);
        Bind();
    }

    protected override void UpdateNewBadge(PlayerBallEntity Entity)
    {
        if (Entity.IsNew == 1)
        {
            New.GetComponent<Image>().gameObject.SetActive(true);
            GetComponent<BaseAnimator>().Play("CharaNew" , null);
        }
        else
        {
			New.GetComponent<Image>().gameObject.SetActive(false);
        }

    }

    public void ShowNewBadge()
    {
        // Nothing happens until Init has assigned Entity.
        if (Entity == null)
        {
            return;
        }
        UpdateNewBadge(Entity);
    }
}
