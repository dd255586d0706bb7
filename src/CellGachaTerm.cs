/*
 * Fills a gacha period cell with the start and end dates formatted by GRUtil after the 期間 label.
 * Premiere gachas get a pink background and Ticket gachas a green one, while other types keep the
 * prefab's sprite.
 */
using UnityEngine;
using TMPro;

public class CellGachaTerm : MonoBehaviour
{
	[SerializeField] private GameObject PeriodTextObject;
	[SerializeField] private UnityEngine.UI.Image PeriodBgImage;

	public void Init(GachaEntity entity)
	{
		TextMeshProUGUI textComp = PeriodTextObject.GetComponent<TextMeshProUGUI>();
		textComp.text = string.Format("期間：" + GRUtil.GetArrangeTermStr(entity.StartDate) + " - " + GRUtil.GetArrangeTermStr(entity.EndDate));

		if (entity.Type == GachaKey.Premiere)
		{
			PeriodBgImage.sprite = GRResourceCommon.LoadSprite("Textures/parts/GachaBg_Pink");
		}
		else if (entity.Type == GachaKey.Ticket)
		{
			PeriodBgImage.sprite = GRResourceCommon.LoadSprite("Textures/parts/GachaBg_Green");
		}
	}
}
