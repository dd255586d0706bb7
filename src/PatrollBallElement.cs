/*
 * Shows a ball's thumbnail, and turns its particle effect on only when the ball's rarity is at
 * least SVC.Ball.RareBallValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatrollBallElement : MonoBehaviour {
    [SerializeField]
    Image Chara;
    [SerializeField]
    ParticleSystem Particle;

    public void Init(BallEntity Entity) {
        Chara.sprite = GRResourceCommon.LoadSprite(ResourcesData.BallPath + Entity.ThumbnailImage, false);
        Particle.gameObject.SetActive(Entity.Rare >= SVC.Ball.RareBallValue);
    }
}
