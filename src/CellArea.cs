/*
 * Shows one area in the map list and opens its stage selection on tap. Init fills the name, font
 * material, summary and background from an AreaEntity. It sets the progress icons from the
 * player's area state and shows a pickup reward when one is set. SetPickupReward shows either an
 * item image or a character image from master data.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// マップ：エリア一覧セル
/// </summary>
public class CellArea : CommonButton
{
	private int Id;
	[SerializeField] private Image IconNow;
	[SerializeField] private Image IconClear;
	[SerializeField] private Image Background;
	[SerializeField] private TextMeshProUGUI Name;
	[SerializeField] private TextMeshProUGUI Summary;
    [SerializeField] private GameObject CharaWrap;
    [SerializeField] private GameObject ItemWrap;
    [SerializeField] private Image ItemImage;
    [SerializeField] private Image CharaImage;
    [SerializeField] private Image CharaImageShadow;
    [SerializeField] private Image StarImageShadow;

    //-------------------------------------------
    // Definition method
    //-------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(AreaEntity Entity)
    {
        Name.text = Entity.Name;
        // The NameColor value names a TextMeshPro material under Fonts/TextMeshPro.
        Name.fontMaterial = GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/" + Entity.NameColor);
        Id = Entity.AreaId;

        Summary.text = Entity.Summary;
        Background.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BackgroundPath + Entity.BgImage));

        var pa = SVC.Stage.GetPlayerAreaFromArea(Entity);
        // Icons are only hidden here, never shown: New keeps only the now icon, Normal shows
        // neither, and Clear keeps only the clear icon. Any other state leaves the prefab's
        // setting.
        switch (pa.State)
        {
            case StageState.New:
                IconClear.gameObject.SetActive(false);
                break;
            case StageState.Normal:
                IconNow.gameObject.SetActive(false);
                IconClear.gameObject.SetActive(false);
                break;
            case StageState.Clear:
                IconNow.gameObject.SetActive(false);
                break;
        }

        // -1 marks an area with no pickup reward.
        if (Entity.PickupRewardId != -1)
        {
            this.SetPickupReward(Entity.PickupRewardId);
        }
    }

    protected override void OnButtonDown()
	{
		// The chosen area id reaches the next scene through SVC.Block rather than through this
		// cell.
		SVC.Stage.StageTypeValue = StageType.Normal;
		SVC.Block.AreaId = Id;
		GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectStage);
	}

    /// <summary>
    /// 推奨キャラクター or推奨アイテムをセットする
    /// </summary>
    private void SetPickupReward(int PickupRewardId)
    {
        // 休み時間マスタから目的のレコードを検索
        var itemInfo = GD.M.PickupRewardList
            .Where(e => e.Id == PickupRewardId)
            .FirstOrDefaultFromMaster(PickupRewardEntity.TableName, PickupRewardId);

        // A missing master record leaves both reward wraps as they were.
        if (itemInfo == null)
        {
            return;
        }

        //Param(念のため選択不可でないかの確認)
        if (itemInfo.Param == -1)
        {
            //推奨アイテム
            this.ItemWrap.SetActive(true);

            // When Param is -1 the reward is an item, and its image comes from item_event_daily.
            string path = "Textures/item_event_daily/" + itemInfo.ImagePath;

            this.ItemImage.sprite = GRResourceCommon.LoadSprite(path);
        }
        else
        {
            //チケットを探す
            var ticketInfo = GD.M.BallList
                .Where(x => x.BallId == itemInfo.Param)
                .FirstOrDefaultFromMaster(BallEntity.TableName, itemInfo.Param);

            // チケットが見つからなかったら処理を中断
            if (ticketInfo == null)
            {
                return;
            }

            // Otherwise Param is a BallId, and the character art is loaded twice: once for the
            // image and once for a shadow copy.
            this.CharaWrap.SetActive(true);

            string path1 = "Textures/chara_story/" + ticketInfo.StoryImage;

            this.CharaImage.sprite       = GRResourceCommon.LoadSprite(path1);
            this.CharaImageShadow.sprite = GRResourceCommon.LoadSprite(path1);

            // The reward's colour code tints both the character shadow and the star shadow.
            Color itemColor = GRUtil.GetColorFromCode(itemInfo.Color);
            GRUtil.AddColor(this.CharaImageShadow, itemColor);
            GRUtil.AddColor(this.StarImageShadow,  itemColor);
        }
    }

    //-------------------------------------------

}
