/*
 * Sets up a reward icon by item type. A ball loads its thumbnail and shows the particle effect
 * when its rarity is at least SVC.Ball.RareBallValue. A ticket hides the character image and swaps
 * in the ticket texture. Any other type changes nothing.
 */
using UnityEngine;

public class RewardBall : BaseAnimator{
	[SerializeField]
    private UnityEngine.UI.Image Type;
	[SerializeField]
    private UnityEngine.UI.Image Chara;
    [SerializeField]
    private UnityEngine.ParticleSystem BallParticle;

	public void Init(StageRewardEntity Entity){
		var itemType = SVC.Item.GetItemType(Entity.Type);

		switch(itemType){
			case ItemType.Ball:
				var entity = SVC.Entity.GetBallEntity(Entity.Param);
				var Path = entity.ThumbnailImage;
				Chara.sprite = GRResourceCommon.LoadSprite(ResourcesData.BallPath + Path);
				// ボールのレアリティがスーパーレア以上ならエフェクトを展開
				BallParticle.gameObject.SetActive(entity.Rare >= SVC.Ball.RareBallValue);
				break;
			case ItemType.Ticket:
				// ボールじゃなければ非表示に
				Chara.gameObject.SetActive(false);
				Type.sprite =  GRResourceCommon.LoadSprite("Textures/Outgame/T_ClearRewardTicket");
				break;
		}
	}
}
