/*
 * Announcement popup on top of PopupCommon. InitPopup asks the announce service for the popup type
 * and fills the title, text, sprite or an embedded gacha cell to match; info popups resize their
 * wrapper to the text height, and gacha popups add a period strip when both dates are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAnnounce : PopupCommon
{
	[SerializeField] private Image _Image = default;
	[SerializeField] private GameObject _GachaBanner = default;
	public GameObject Wrapper;

	//情報ポップアップのサイズ用のオフセット値
	Vector2 InfoPoupupSizeOffsetSize = new Vector2(40f, 150f);

	//ガチャポップアップの期間テキスト用のずらす値
	float PeriodPos = -130f;

	public Image Image
	{
		get { return this._Image; }
		set { this._Image = value; }
	}

	public GameObject GachaBanner
	{
		get { return this._GachaBanner; }
		set { this._GachaBanner = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	public void InitPopup(AnnounceDTO dto)
	{
		AnnouncePopupType type = SVC.Announce.GetAnnouncePopupType(dto);

		// タイプ別情報ポップアップ
		switch (type)
		{
			case AnnouncePopupType.Info:
				Title.text = dto.Entity.Title;
				// The text must be set first because both resizes below read its preferredHeight,
				// e.g. width 500 and height 300 give a 540 by 450 wrapper and a 500 by 300 text
				// box.
				Description.text = dto.Entity.Words;

				// 情報ポップアップのサイズ再定義
				// 情報ポップアップの親オブジェクトのサイズは、テキストのサイズにあわせて枠が拡大縮小する。ただし元画像に存在する影画像が見切れないように、横軸40、縦軸150の余白を設ける
				Wrapper.GetComponent<RectTransform>().sizeDelta = new Vector2(Description.rectTransform.sizeDelta.x + InfoPoupupSizeOffsetSize.x, Description.preferredHeight + InfoPoupupSizeOffsetSize.y);

				//テキスト自体のサイズを再定義
				//テキストの高さが規定サイズ以下の時、スクロールバーが表示されるので、ここで画面上に表示したいサイズにする。
				Description.rectTransform.sizeDelta = new Vector2(Description.rectTransform.sizeDelta.x, Description.preferredHeight);
				break;

			// ガチャポップアップ
			case AnnouncePopupType.Gacha:
				GachaEntity gachaEntity = SVC.Entity.GetGachaInfo(dto.Entity.GachaId);
				// An unknown gacha id returns before even the title is set.
				if (gachaEntity == null)
				{
					return;
				}
				//PopupAnnounceの時だけ、タイトルの下にガチャのポップアップを表示させる。
				Title.text = dto.Entity.Title;

				//ガチャポップアップ専用
				GameObject gachaPopupObject = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Premiere/Premiere"), Vector3.zero, Quaternion.identity, GachaBanner.transform);
				// The premiere cell is instanced under GachaBanner, its scale reset to one and
				// initialised with 0 and true.
				CellGacha Content = gachaPopupObject.GetComponentInChildren<CellGacha>();

				gachaPopupObject.transform.localScale = Vector3.one;
				Content.Init(gachaEntity, 0, true);

				//ガチャ期間
				if (gachaEntity.EndDate != GlobalWord.MasterNull && gachaEntity.StartDate != GlobalWord.MasterNull)
				{
					GameObject gachaTermObject = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Period"), Vector3.zero, Quaternion.identity, GachaBanner.transform);
					CellGachaTerm PeriodContent = gachaTermObject.GetComponentInChildren<CellGachaTerm>();
					PeriodContent.Init(gachaEntity);
					gachaTermObject.transform.localScale = Vector3.one;
					gachaTermObject.GetComponent<RectTransform>().localPosition = new Vector2(0, PeriodPos);
				}
				break;

			// イベントポップアップ
			case AnnouncePopupType.Event:
				Title.text = dto.Entity.Title;
				Image.sprite = GRResourceCommon.LoadSprite("Textures/Outgame/GlobalMenu/Bnr_Event");
				break;

			// 画像ポップアップ
			case AnnouncePopupType.Image:
				// Image popups set only the sprite, from the event path plus the entry's image
				// name.
				Image.sprite = GRResourceCommon.LoadSprite(ResourcesData.InformationEventPath + dto.Entity.Image);
				break;
		}
	}
}
