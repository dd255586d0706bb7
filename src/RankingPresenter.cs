/*
 * Shows the current event's ranking screen. Start falls back to Home when the event is collecting,
 * closed or in maintenance, or when there is no current event. Otherwise it shows the player's
 * score and event name, with a placeholder rank until GetRanking's callback replaces it, and loads
 * the top ranking list. The name button opens a popup that updates the shown name and is disabled
 * unless the event is Open. The back button leads to area selection unless the event has closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UniRx;

public class RankingPresenter : MonoBehaviour
{
    [SerializeField]
    private Text Text_Rank;


    [SerializeField]
    private Text Text_Count;

    [SerializeField]
    private Text Text_PlayerName;

    [SerializeField]
    private Text Text_Description;

    [SerializeField]
    private CommonButton NameButton;

    [SerializeField]
    private CommonButton BackButton;

    [SerializeField]
    private BaseScrollRect ScrollRect;

    [SerializeField]
    private GameObject Description;

    private void Start()
    {
        // Makes this screen's scene the active scene before any content is built.
        SceneManager.SetActiveScene(gameObject.scene);
        var evState = SVC.Event.GetEventState();
        if (
            evState == EventState.Collect ||
            evState == EventState.Close ||
            evState == EventState.Maintenance)
        {
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
            return;
        }

        var eventInfo = SVC.Event.GetNowEventInfo();
        if (eventInfo == null)
        {
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
            return;
        }

        // The player's event entry is found by position Id - 1, so the event with Id 1 maps to
        // index 0.
        var playerEventEntity = GD.M.PlayerEventList[eventInfo.Id - 1];

        // Placeholder text that stays until the GetRanking callback below sets the rank.
        Text_Rank.text = GM.I.GetWord("event_rank_empty");
        Text_Count.text = playerEventEntity.Score.ToString();
        Text_PlayerName.text = GD.M.PlayerEntity.Value.EventName;

        UpdateRankingListTop();

        // The three excluded states have already returned, so this disables renaming for any other
        // state that is not Open.
        if (SVC.Event.GetEventState() != EventState.Open)
        {
            NameButton.SetEnabled(false);
        }

        NameButton.Event = () =>
        {
            var popup = GameObject.Instantiate(GRResourceCommon.LoadPrefab(Popup.EventName.ObtainPath()))
                .GetComponent<PopupEventName>();

            popup.Init(Name =>
            {
                Text_PlayerName.text = Name;
            });
        };

        BackButton.Event = () =>
        {
            // The state is read at tap time, so an event that closes while this screen is open
            // sends the player Home.
            if (SVC.Event.GetEventState() != EventState.Close)
            {
                GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectArea);
            }
            else
            {
                GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
            }

        };

        SVC.Event.GetRanking(score =>
        {
            Text_Rank.text = score.ToString();
        });
    }

    public void UpdateRankingListTop()
    {
        // The list is cleared at once, while new entries arrive later in the service callback and
        // are appended then.
        ScrollRect.RemoveAll();

        Description.SetActive(false);

        SVC.Event.GetRankingListTop(list =>
        {
            foreach (var data in list)
            {
                CreateRankingContent(data);
            }
        });
    }

    public void UpdateRankingListSelf()
    {
        ScrollRect.RemoveAll();

        // A player who has never cleared the event gets a description message instead of a ranking
        // request.
        if (!SVC.Event.IsOnceClear())
        {
            Text_Description.text = GM.I.GetWord("event_no_rank");
            Description.SetActive(true);
        }
        else
        {
            SVC.Event.GetRankingListSelf(list =>
            {
                foreach (var data in list)
                {
                    CreateRankingContent(data);
                }
            });
        }
    }

    private void CreateRankingContent(RankingDTO DTO)
    {
        // Each ranking row is a new prefab instance, set up from its DTO before it is added to the
        // scroll view.
        var obj = GameObject.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/Event/RankingContent"));

        RankingContent content = obj.GetComponent<RankingContent>();
        content.Init(DTO);

        ScrollRect.AddChild(obj);
    }
}
