/*
 * One row in the announcement list: Init fills the title, the date and the new mark from an
 * AnnounceDTO and stores the row index, and a tap hides the mark and passes that index to the
 * enclosing AnnouncePresenter.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 共用パーツ：お知らせ一覧セル
/// </summary>
public class CellAnnounce : CommonButton
{
	[SerializeField] private TextMeshProUGUI Title;
	[SerializeField] private TextMeshProUGUI DateText;
	[SerializeField] private GameObject NewIcon;
	private int index;

	//-------------------------------------------
	// Definition method
	//-------------------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int index, AnnounceDTO dto)
	{
		this.index = index;

		Title.text = dto.Entity.Title;
		DateText.text = dto.Entity.DisplayDate;
		SetNewImageActive(dto.IsNew);
	}

	/// <summary>
	/// ボタンタップ
	/// </summary>
	protected override void OnButtonDown()
	{
		// The new mark is hidden here, before the presenter is called.
		SetNewImageActive(false);
		var presenter = gameObject.GetComponentInParent<AnnouncePresenter>();
		presenter.OnTappedCell(index);
	}

	private void SetNewImageActive(bool enabled)
	{
		NewIcon.SetActive(enabled);
	}

	//-------------------------------------------

}
