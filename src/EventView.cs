/*
 * Drives the event tab. Init fills labels and button actions from the current event state and the
 * player's event record. TabEvent fetches or registers the ranking when the tab is entered, and
 * TabAfterEvent decides where to go once the transition ends. State is read again from SVC.Event
 * at each step, so a change between calls is picked up. TabAfterEvent acts only while
 * SVC.Stage.StageTypeValue is Event, which Init sets for every state but Close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using EasyLayout;
using System;

public class EventView : MonoBehaviour
{
    [SerializeField]
    private Text Text_EventTitle;
    [SerializeField]
    private Text Text_All_Count;
    [SerializeField]
    private Text Text_Count;
    [SerializeField]
    private Text Text_Date;
    [SerializeField]
    private Text Text_PlayerName;
    [SerializeField]
    private Text Text_ID;
    [SerializeField]
    private Text Text_Rank;
    [SerializeField]
    private Text Text_Rank_Title;
    [SerializeField]
    private Text Text_Reward_Title;
    [SerializeField]
    private Text Text_Detail;
    [SerializeField]
    private Text TextDifficulty;
    [SerializeField]
    private Text Text_End;
    [SerializeField]
    private CommonButton EventButton;
    [SerializeField]
    private CommonButton Button_Ranking;
    [SerializeField]
    private CommonButton Button_Reward;
    [SerializeField]
    private CommonButton Button_Detail;

    [SerializeField]
    private Image CutinBoss;
    [SerializeField]
    private Image Type;
    [SerializeField]
    private Image EventBadge;

    [SerializeField]
    private BaseAnimator TabAnimator;
    [SerializeField]
    private GameObject Difficulty;
    [SerializeField]
    private GameObject Stage;
    [SerializeField]
    private GameObject End;
    [SerializeField]
    private GameObject Present;
    [SerializeField]
    private GameObject Count;
    public void Init()
    {
        EventState state = SVC.Event.GetEventState();
        // Close disables the event button and badge and returns before the stage type is set, so
        // TabAfterEvent will then do nothing.
        if (state == EventState.Close) {
            EventButton.SetEnabled(false);
            EventBadge.enabled = false;
            return;
        }
        if (state == EventState.Collect || state == EventState.Reward || state == EventState.Maintenance) {
            EventBadge.enabled = false;
        }
        // This is set before the entity check, so when no event info exists TabAfterEvent still
        // runs and sends the player Home.
        SVC.Stage.StageTypeValue = StageType.Event;
        EventEntity entity = SVC.Event.GetNowEventInfo();
        if (entity == null) {
            return;
        }
        // Event Ids map to list slots starting at 1, so Id 3 reads index 2.
        PlayerEventEntity event_player = GD.M.PlayerEventList[entity.Id - 1];
        Text_All_Count.text = GM.I.GetWord("event_rank_empty");
        Text_Count.text = event_player.Score.ToString();
        Text_Date.text = GM.I.GetWord("event_term") +" "+ SVC.Event.GetTermText(entity);
        Text_PlayerName.text = GD.M.PlayerEntity.Value.EventName;
        Text_ID.text = GD.M.PlayerEntity.Value.EventDisplayId;
        // This is a placeholder until TabEvent's ranking callback writes the score.
        Text_Rank.text = GM.I.GetWord("event_rank_empty");
        Text_Rank_Title.text = GM.I.GetWord("event_rank_button");
        Text_Reward_Title.text = GM.I.GetWord("event_reward_button");
        Text_Detail.text = GM.I.GetWord("event_detail_button");
        Difficulty.SetActive(false);
        // The state is read again at click time, because the event may have moved to Collect or
        // Maintenance after Init; in that case the click goes Home instead of to Ranking.
        Button_Ranking.Event =()=>
        {
            EventState event_state = SVC.Event.GetEventState();
            if (event_state == EventState.Collect || event_state == EventState.Maintenance)
            {
                GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
                return;
            }
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Ranking);
        };
        Button_Reward.Event = () =>
        {
            // The closure captures the entity found during this Init, so the popup lists rewards
            // for that event.
            PopupEventReward popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.EventReward))).GetComponent<PopupEventReward>();
            popup.Init(SVC.Event.GetEventRewardList(entity.Id));
        };
        Button_Detail.Event = () =>
        {
            PopupEventDetail popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.EventDetail))).GetComponent<PopupEventDetail>();
            popup.Init(entity);
        };

        // The handlers above are assigned before this early return, so Reward and Detail still
        // work in these states. Maintenance overwrites the collect text set just before it.
        if (state == EventState.Collect || state == EventState.Maintenance) {
            Stage.SetActive(false);
            End.SetActive(true);
            Text_End.text = GM.I.GetWord("event_rank_collect");
            Text_Rank.text = GM.I.GetWord("event_rank_secret");
            Button_Ranking.SetEnabled(false);
            if (state == EventState.Maintenance) {
                Text_End.text = GM.I.GetWord("event_maintenance");
            }
            return;
        }

        if (state == EventState.Reward) {
            Stage.SetActive(false);
            // When a present reward is pending, the present panel shows instead of the end
            // message.
            if (SVC.Event.HasPresentReward()) {
                Present.SetActive(true);
            } else {
                End.SetActive(true);
                Text_End.text = GM.I.GetWord("event_rank_end");
            }
        }
    }

    /// <summary>
    /// Called when the Tab transitions.
    /// </summary>
    public void TabEvent() {
        // A token equal to the string "0" leads to registration with a null callback. Any other
        // token fetches the rank and writes it into Text_Rank.
        if (SVC.Event.GetGrainerToken() == "0")
        {
            SVC.Event.RegisterRanking(null);
        }
        else
        {
            SVC.Event.GetRanking(score => {
                Text_Rank.text = score.ToString();
            });
        }
    }

    /// <summary>
    /// End processing of Tab transition.
    /// </summary>
    public void TabAfterEvent() {
        //Determine transition destination
        if (SVC.Stage.StageTypeValue != StageType.Event) {
            // The tab does nothing unless the stage type is Event, as Init or the banner set it.
            return;
        }
        EventState state = SVC.Event.GetEventState();
        // Close and Maintenance both leave the tab for Home.
        if (state == EventState.Close || state == EventState.Maintenance)
        {
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
            return;
        }
        EventEntity entity = SVC.Event.GetNowEventInfo();
        if (entity == null)
        {
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
            return;
        }
        PlayerEventEntity player_event = GD.M.PlayerEventList[entity.Id - 1];
        //First visit popup
        if (player_event.State == PlayerEventState.None)
        {
            // The entry is marked Seen and written back at its Id slot before the popup opens, so
            // the detail popup appears on the first visit only.
            player_event.State = PlayerEventState.Seen;
            GD.M.PlayerEventList[player_event.Id - 1] = player_event;
            PopupEventDetail popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.EventDetail))).GetComponent<PopupEventDetail>();
            popup.Init(entity);
            // When NoEvent fires, the detail popup hides first. Only after that, and only if the
            // player's IsEventFirst flag is still set, the flag is cleared and the name popup
            // opens. Its callback writes the chosen name into Text_PlayerName.
            popup.NoEvent = () => {
                popup.Hide(() => {
                    if (GD.M.PlayerEntity.Value.IsEventFirst) {
                        GD.M.PlayerEntity.Value.IsEventFirst = false;
                        PopupEventName popup_name = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.EventName))).GetComponent<PopupEventName>();
                        popup_name.Init((string name)=> {
                            Text_PlayerName.text = name;
                        });
                    }
                });
            };
        }

        //Reward receiving processing necessary
        if (state == EventState.Reward) {
            //Give Rewards
            SVC.Event.ReceiptReward();
        }
    }
}
