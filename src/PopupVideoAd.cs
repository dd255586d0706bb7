using TMPro;
using UnityEngine;

/// <summary>
/// 動画広告ポップアップ.
/// </summary>
public class PopupVideoAd : PopupCommon {
	/// <summary>
	/// 動画説明テキスト.
	/// </summary>
    public TextMeshProUGUI VideoDescription;
}
