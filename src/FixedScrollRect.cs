/// <summary>
/// ページ送り用のスクロール（ページ位置はPageControlがAnchoredPositionから求める）
/// </summary>
public class FixedScrollRect : BaseScrollRect
{
	/// <summary>
	/// スクロール方向のコンテンツ位置
	/// </summary>
	public float AnchoredPosition
	{
		// Vertical scrolling reads the content's y, and any other direction reads its x.
		get { return ScrollDirection == Direction.Vertical ? content.anchoredPosition.y : content.anchoredPosition.x; }
	}
}
