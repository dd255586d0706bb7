/*
 * Shifts a character Image away from its Awake-time anchored position to offset the sprite's
 * pivot; Start picks the method from Type. Gaze moves both axes by the pivot's distance from the
 * sprite centre. Foot moves only horizontally, and None leaves the position alone. Both methods
 * start from DefaultPosition, so repeated calls do not add up.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CharaPositionAdjuster : MonoBehaviour
{
	public enum AdjustType
	{
		None,
		Gaze,
		Foot,
	}
	[SerializeField]
	private AdjustType Type = AdjustType.None;

	private Vector2 DefaultPosition;

	private void Awake()
	{
		DefaultPosition = GetComponent<RectTransform>().anchoredPosition;
	}

	void Start()
	{
		switch (Type)
		{
			case AdjustType.Gaze:
				AdjustByGaze();
				break;
			case AdjustType.Foot:
				AdjustByFoot();
				break;
		}

	}

	public void AdjustByGaze()
	{
		Image image = GetComponent<Image>();
		if (image.sprite == null) { return; }
		Vector2 pivot = image.sprite.pivot;
		// The pivot is in pixels from the bottom-left corner, so subtracting half the size gives
		// its offset from the centre. For a 200x400 sprite with pivot (100,300) the offset is
		// (0,100), and the image moves down by 100 times scale.y.
		Vector2 spriteCenter = pivot - image.sprite.rect.size / 2;
		RectTransform myRect = GetComponent<RectTransform>();
		Vector3 scale = myRect.localScale;
		Vector2 movement = DefaultPosition - new Vector2(spriteCenter.x * scale.x, spriteCenter.y * scale.y);
		myRect.anchoredPosition = movement;
	}

	public void AdjustByFoot()
	{
		Image image = GetComponent<Image>();
		Vector2 spriteSize = image.sprite.rect.size;
		Vector2 pivot = image.sprite.pivot;
		// For example, pivot.x 150 on a 200-wide sprite gives 0.25. The shift then uses the
		// RectTransform width, not the sprite's pixel width.
		float normalizedPivotXPosition = pivot.x / spriteSize.x - 0.5f;
		RectTransform myRect = GetComponent<RectTransform>();
		Vector3 scale = myRect.localScale;
		Vector2 movement = DefaultPosition;
		movement.x -= myRect.sizeDelta.x * scale.x * normalizedPivotXPosition;
		myRect.anchoredPosition = movement;
	}
}
