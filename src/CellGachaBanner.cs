/*
 * Shows one page of a gacha banner carousel. On a character page it also shows a button that opens
 * that character's detail popup at max level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 共用パーツ：ガチャのバナー（１項目）
/// </summary>
public class CellGachaBanner : MonoBehaviour
{
	[SerializeField] CommonButton BtnCharaDetail;
	[SerializeField] Image BannerImage;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="GachaType"></param>
	/// <param name="BannerId"></param>
	/// <param name="BallId"></param>
	public void Init(string GachaType, int BannerId, int BannerNum, int BallId = 0)
	{
		var bannerNo = BannerId;
		string bannerNostr = string.Empty;
		if (GachaType == GachaKey.Premiere || GachaType == GachaKey.Ticket)
		{
			bannerNostr = string.Format("{0:D4}", bannerNo); //4桁数字で0埋め
		}
		else
		{
			bannerNostr = string.Format("{0:D3}", bannerNo); //3桁数字で0埋め
		}
		// The file name joins the padded id and the two-digit page number, after the directory
		// name from GRUtil.GetGachaDirectoryName: Premiere id 12 on page 3 gives _0012_03.
		string bannerNumstr = string.Format("{0:D2}", BannerNum); //2桁数字で0埋め
		BannerImage.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BannerGachaPath + GachaType + "/bn_top_gacha_" + GRUtil.GetGachaDirectoryName(GachaType) + "_" + bannerNostr + "_" + bannerNumstr));

        if (BtnCharaDetail != null)
        {
            // BallId 0, the default, marks the main banner page and hides the detail button.
            if (BallId <= 0)
            {
                BtnCharaDetail.gameObject.SetActive(false);
            }
            else
            {
                BtnCharaDetail.gameObject.SetActive(true);
                BtnCharaDetail.Event = () => {
                    // The ball is looked up at tap time, not during Init, and the popup offers
                    // only a return button.
                    var ballEntity = SVC.Entity.GetBallEntity(BallId);
                    var ball = SVC.Ball.GetParamFromLevel(SVC.Ball.GetMaxLevel(ballEntity), ballEntity);
                    var popup = GameObject.Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.OutGameBallDetail)));
					popup.GetComponent<PopupOutGameBallDetail>().Init(ball, PopupOutGameBallDetail.BtnType.RETURN_ONLY);
				};
			}
        }
	}
}
