/*
 * Limit break popup for one ball. Init fills up to ItemList's count of material rows from the
 * ball's limit list, compares the coin cost with the coins owned, disables OK with a reason when
 * either is short, and shows the profile. OK locks all three buttons, raises Toppa by one,
 * consumes every material and the coins, and logs the new count. After the performance animation
 * it opens the result popup, whose OK hides this popup and whose No runs ThirdEvent.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 限界突破実行ポップアップ.
/// </summary>
public class PopupToppa : BasePopupEnhance {

    /// <summary>
    /// プロフィール部分.
    /// </summary>
    [SerializeField]
    private BallToppaProfile Profile;

    /// <summary>
    /// リスト.
    /// </summary>
    [SerializeField]
    private List<ItemToppaElement> ItemList;

    [SerializeField]
    private List<GameObject> LimitBreakEffectList;

    [SerializeField]
    private Text HasCoinText;

    public void Init(PlayerBallEntity Entity){
        // リスト容量
        var ballLimitList = SVC.Ball.GetLimitList(Entity);
        var isLimitEnough = true;
        for(var i = 0; i < this.ItemList.Count; i++){
            // Rows beyond the ball's limit list are hidden together with their effect;
            // LimitBreakEffectList is indexed the same way, so it needs at least as many entries
            // as ItemList.
            if(i >= ballLimitList.Count){
                this.ItemList[i].gameObject.SetActive(false);
                this.LimitBreakEffectList[i].SetActive(false);
                continue;
            }
            this.ItemList[i].Init(ballLimitList[i]);

            if(this.ItemList[i].IsEnoughItem() == false){
                isLimitEnough = false;
            }
        }

        // **コイン不足もしくは素材不足の場合,押下できないようにする. **
        var needCoin = SVC.Ball.GetToppaCoin(Entity);
        var hasCoin = SVC.Item.GetItemCount(ItemKey.Coin);
        this.NeedCoinText.text = needCoin.ToString();
        this.HasCoinText.text = hasCoin.ToString();
        var isCoinEnough = needCoin <= hasCoin;

        // The two overrides pick the message: with only materials short the materials message is
        // shown, with only coins short the coins message is shown, and with both short the
        // two-line message stays.
        if((isCoinEnough == false || isLimitEnough == false)){
            var disableMessage = "必要素材がありません\nコインが足りません";
            disableMessage = isCoinEnough ? "必要素材がありません" : disableMessage;
            disableMessage = isLimitEnough ? "コインが足りません" : disableMessage;
            this.DisableOk(disableMessage);
        }

        this.Profile.Init(Entity);

        this.OkEvent = delegate(){
            // The buttons are locked first so the cost cannot be paid twice while the performance
            // plays.
            this.OkButton.GetComponent<CommonButton>().SetEnabled(false);
            this.NoButton.GetComponent<CommonButton>().SetEnabled(false);
            this.ThirdButton.GetComponent<CommonButton>().SetEnabled(false);

            Entity.Toppa++;
            ballLimitList.ForEach(entity => SVC.Item.Consume(entity.Type, entity.Count, ConsumeOrigin.Toppa));
            SVC.Item.Consume(ItemKey.Coin, needCoin, ConsumeOrigin.Toppa);
			SVC.Ana.SendToppaCountLogEvent(Entity.BallId, Entity.Toppa);

            // 限界突破演出の再生
            this.PowerUpAnimator.Play("LimitBreakPerformance", () => {
                var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.ToppaResult), false)).GetComponent<PopupToppaResult>();
                popup.Init(Entity);
                popup.OkEvent = () => {
                    Destroy(popup.gameObject);
                    this.Hide();
                };
                popup.NoEvent = () => {
                    Destroy(popup.gameObject);
                    this.ThirdEvent();
                };
            });
        };
    }
}
