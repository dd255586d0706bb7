/*
 * Start-of-game terms notice: Init sets the description and button labels, passes OkEvent through,
 * and makes No open the term_url word's URL instead of closing.
 */
using System;
using UnityEngine;

/// <summary>
/// ゲーム開始時の利用規約に関する注意ポップアップ
/// </summary>
public class PopupBeginning : BasePopup
{
	/// <summary>
	/// ポップアップ初期化
	/// </summary>
	public void Init(Action OkEvent)
	{
		// テキスト表示制御
		Description.text = GM.I.GetWord("beginning_desc");
		OkText.text = GM.I.GetWord("beginning_ok");
		NoText.text = GM.I.GetWord("beginning_term");

		// ボタンイベント制御
		this.OkEvent = OkEvent;
		NoEvent = () => {
			// 利用規約ボタン=>利用規約のサイトに飛ぶ
			Application.OpenURL(GM.I.GetWord("term_url"));
		};
	}
}
