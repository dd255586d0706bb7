/*
 * On Start, tweens the SpriteRenderer's colour toward zero alpha over FadeTime with the chosen
 * easing, then destroys the GameObject. SetFadeTime only has an effect when called before Start.
 */
using DG.Tweening;
using UnityEngine;

public class FadeSprite : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer Sprite;

	[SerializeField]
	private Ease EaseType;

	[SerializeField]
	private float FadeTime;

	private void Start()
	{
		DOTween.To(() => Sprite.color, (x) => Sprite.color = x, new Color(255f, 255f, 255f, 0f), FadeTime).SetEase(EaseType).OnComplete(() => Destroy(gameObject));
	}

	public void SetFadeTime(float Time)
	{
		FadeTime = Time;
	}
}
