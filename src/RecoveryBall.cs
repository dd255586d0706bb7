/*
 * Shows the thumbnail and level of the ball at a given position in a party, and remembers that
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecoveryBall : MonoBehaviour {
    [SerializeField]
    Image Type;
    [SerializeField]
    Image Chara;
    [SerializeField]
    Text Level;

    public int PartyIndex { get; set; }

    public void Init(int PartyIndex) {
        // The party number is fixed at 0; only the position within it varies.
        var Entity = SVC.Party.GetPlayerBallEntityFromParty(0, PartyIndex);
        var MasterEntity = Entity.GetBallEntity();
        this.PartyIndex = PartyIndex;
        Chara.sprite = GRResourceCommon.LoadSprite(ResourcesData.BallPath + MasterEntity.ThumbnailImage, false);
        Level.text = Entity.Level.ToString();
    }
}
