/*
 * Clones the template under its own parent ItemCount times, placing clone i at x = width × i with
 * the template's y; e.g. width 640 puts the third clone at 1280. Each call adds more clones.
 */
using UnityEngine;

/// <summary>
/// ページを並べるスクロールの中身を作る
/// ItemBase（コンテンツの最初の子）をひな形として、Init(件数)でその数だけ複製して後ろに並べる。ひな形自体は非表示
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
	[SerializeField]
	private RectTransform ItemBase;

	public void Init(int ItemCount)
	{
		ItemBase.gameObject.SetActive(false);
		float width = ItemBase.rect.width;

		for (int i = 0; i < ItemCount; i++)
		{
			var item = Instantiate(ItemBase, ItemBase.parent, false);
			item.name = ItemBase.name + i;
			item.anchoredPosition = new Vector2(width * i, ItemBase.anchoredPosition.y);
			item.gameObject.SetActive(true);
		}
	}
}
