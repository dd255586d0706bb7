/*
 * Event reward row: RankStart 1 and RankEnd 10 give "1位〜10位", and both reward item slots are
 * initialized from the same entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardContent : MonoBehaviour
{
    [SerializeField] public GameObject RewardItem1;
    [SerializeField] public GameObject RewardItem2;
    [SerializeField] public Text Text_Rank;

    public void Init(EventRewardEntity Entity)
    {
        Text_Rank.text = string.Format("{0}位〜{1}位",Entity.RankStart.ToString(),  Entity.RankEnd.ToString());

        // Each slot's RewardItem is found among that slot's children.
        var item1 = RewardItem1.GetComponentInChildren<RewardItem>();
        var item2 = RewardItem2.GetComponentInChildren<RewardItem>();
        item1.Init(Entity);
        item2.Init(Entity);
    }
}
