/*
 * A ball thumbnail that shows the character image and sets the rarity stars. Balls at or above the
 * rare threshold get the particle effect and back light. Its index is the player ball's id.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CommonBallElement : CommonThumb
{
	[SerializeField] private Image Bg;
	[SerializeField] private Image Chara;
	[SerializeField] private ParticleSystem Particle;
	[SerializeField] private GameObject BackLight;
	[SerializeField] private TouchEventPanel TouchEventPanel;

	public PlayerBallEntity Entity { get; set; }

	public void Init(PlayerBallEntity Entity, bool IsTouch = true)
	{
		this.Entity = Entity;
		BallEntity Ball = Entity.GetBallEntity();

		Chara.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BallPath + Ball.ThumbnailImage));
		Particle.gameObject.SetActive(Ball.Rare >= SVC.Ball.RareBallValue);
		BackLight.gameObject.SetActive(Ball.Rare >= SVC.Ball.RareBallValue);
		Star.SetRank(Entity.GetBallEntity().Rare);
		// Passing IsTouch as false returns before Bind is called.
		if (!IsTouch)
		{
			return;
		}
		Bind();
	}

	private void Bind()
	{
	}

	public override int GetIndex()
	{
		return Entity.Id;
	}

	public void SetBigBg()
	{
		BallEntity Ball = Entity.GetBallEntity();
	}
}
