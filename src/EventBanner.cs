/*
 * Sets up the event banner when it starts. The banner hides itself when the event is Close or no
 * event info exists. Otherwise it fills the date label according to the event state. A click sets
 * the stage type to Event and moves to the area select scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using EasyLayout;

public class EventBanner :MonoBehaviour
{
    [SerializeField]
    private Text Text_Date;
    [SerializeField]
    private Button Button;
    [SerializeField]
    private Image Bg;
    [SerializeField]
    private Image Boss;
    [SerializeField]
    private Image Badge;

    //Start is called before the first frame update
    void Start()
    {
        EventState state = SVC.Event.GetEventState();
        // Close and a missing entity both hide the banner before any label or button is touched.
        if (state == EventState.Close) {
            gameObject.SetActive(false);
            return;
        }
        EventEntity entity = SVC.Event.GetNowEventInfo();
        if (entity == null) {
            gameObject.SetActive(false);
            return;
        }
        switch (state) {
            case EventState.Open:
                Text_Date.text = SVC.Event.GetTermText(entity);
                break;
            // Collect, Reward and Maintenance hide the badge and show a closing or maintenance
            // word instead of the term.
            case EventState.Collect:
            case EventState.Reward:
                Badge.gameObject.SetActive(false);
                Text_Date.text = GM.I.GetWord("event_close");
                break;
            case EventState.Maintenance:
                Badge.gameObject.SetActive(false);
                Text_Date.text = GM.I.GetWord("event_maintenance");
                break;
        }

        // AddTo(this) ties the click subscription to this object, so it ends when the banner is
        // destroyed.
        Button.OnClickAsObservable().Subscribe(_ => {
            SVC.Stage.StageTypeValue = StageType.Event;
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectArea);
        }).AddTo(this);
    }
}
