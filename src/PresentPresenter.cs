/*
 * Shows the player's presents in one scroll list with two modes: unreceived presents, and the
 * history of received ones. The switch button flips the mode, and the list is rebuilt after
 * clearing its content. Receiving one present, or all at once, goes through SVC.Reward. Presents
 * already at their limit are kept rather than received. Received cells leave the scroll view, and
 * the PostReceive coroutine then shows a popup of what was received, followed by one listing what
 * could not be received. Each popup waits for its No button. The player's present notification
 * flag is updated after every receive.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PresentPresenter : BaseScenePresenter
{
    /// <summary>
    /// Chooses which list the scroll view shows; SwitchList toggles between the two values.
    /// </summary>
    private enum DisplayType
    {
        Present,
        Received,
    }

    // 受取・履歴タブ表示切替時のタイトル表示用
    [SerializeField]
    private Image TitlePresent;
    [SerializeField]
    private Image TitleReceive;

    // 受取・履歴タブ表示切替の切替ボタン表記
    [SerializeField]
    private Text TextBtnPresent;
    [SerializeField]
    private Text TextBtnReceive;

    // 受け取れるプレゼントがないときに表示するテキスト
    [SerializeField]
    private Text TextNoItem;

    // プレゼントが受け取れるか受け取り履歴が見れるかどうかのタブ切替のボタン
    [SerializeField]
    private CommonButton BtnSwitch;

    [SerializeField]
    private CommonButton BtnReceiveAll;

    [SerializeField]
    private BaseScrollRect ScrollView;


    /// <summary>
    /// Starts as Present, which matches Start building the present list directly.
    /// </summary>
    private DisplayType Type = DisplayType.Present;


    protected override void Start()
    {
        base.Start();
        // Start calls InitPresentList directly, not InitList, so ClearContent and
        // SetAllItemVisible are not run on the first build.
        InitPresentList();
        Bind();
    }

    private void Bind()
    {
        BtnSwitch.Event += SwitchList;
    }

    /// <summary>
    /// リストの初期化
    /// </summary>
    private void InitList()
    {
        // Content is cleared first so the rebuilt list replaces the old cells instead of being
        // appended to them.
        ClearContent();

        switch (Type)
        {
            case DisplayType.Present:
                InitPresentList();
                break;

            case DisplayType.Received:
                InitReceiveList();
                break;
        }

        ScrollView.SetAllItemVisible();
    }

    private void InitPresentList()
    {
        var displayLimit = (int)GM.I.GetParam("present_display_limit");

        var presentList = GetPresentList();

        // Drives both the no-item text and whether the receive-all button is enabled.
        var noItem = presentList.Count <= 0;

        TextNoItem.gameObject.SetActive(noItem);
        TitlePresent.gameObject.SetActive(true);
        TitleReceive.gameObject.SetActive(false);

        TextBtnPresent.gameObject.SetActive(false);
        TextBtnReceive.gameObject.SetActive(true);

        BtnReceiveAll.SetEnabled(!noItem);


        foreach (var info in presentList)
        {
            var present = Object.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellPresent")).GetComponent<CellPresent>();
            ScrollView.AddChild(present.gameObject);
            present.Init(info);

            // Each cell's handler captures its own info and cell, and is assigned with = so it
            // replaces any earlier handler on that button.
            present.BtnReceive.Event = () =>
            {
                // A one-entry list is passed as either the received or the unreceivable argument
                // of PostReceive, so exactly one of the two popups appears.
                var unreceivableList = new List<PlayerPresentEntity>();

                unreceivableList.Add(info);

                // 受け取り可能数を超えているプレゼントがある場合は受け取り処理は行わない
                if (SVC.Reward.HasReachedLimit(info.CommonReward))
                {
                    // 受け取れないことを通知する
                    StartCoroutine(PostReceive(null, unreceivableList));
                }
                else
                {
                    // The present is received and its cell removed only when it is under the
                    // limit; a capped present keeps its cell.
                    SVC.Reward.ReceivePresent(info);
                    ScrollView.RemoveChild(present.gameObject);

                    // 受け取ったことを通知する
                    StartCoroutine(PostReceive(unreceivableList, null));
                }

                // 受取可能なプレゼントがなくなった場合は「すべて受け取る」ボタンを非アクティブにしたい
                var enableItem = GetPresentList().Count != 0;

                // The flag is recomputed from the stored present data after this receive, not from
                // the cells still on screen.
                GD.M.PlayerNotiEntity.Value.HasPresentNoti = enableItem;

                if (!enableItem)
                {
                    // When nothing receivable remains, the list switches to its no-item state.
                    OnReceiveAllItem();
                }
            };
        }

        // The bottom buffer is parented straight to the content and has no CellPresent, which is
        // why OnTapReceiveAllBtn skips children without one.
        Object.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellBottomBuffer"), ScrollView.content);

        // Removing the handler before adding it keeps a single subscription, however many times
        // the list is rebuilt.
        BtnReceiveAll.Event -= OnTapReceiveAllBtn;
        BtnReceiveAll.Event += OnTapReceiveAllBtn;
    }

    // すべて受け取るボタンタップ時の処理
    // 受け取れないプレゼントがある場合、受け取れないことを通知する
    private void OnTapReceiveAllBtn()
    {
        var presentList = GetPresentList();     // 自身の持っている所持プレゼントエンティティをリスト化したもの
        var unreceivableList = new List<PlayerPresentEntity>();     // 受け取れないプレゼントエンティティ

        // Each present under its limit is received at once; capped ones are only collected.
        foreach (var item in presentList)
        {
            // 受け取れないプレゼントエンティティをunreceivableListに格納する
            if (SVC.Reward.HasReachedLimit(item.CommonReward))
            {
                unreceivableList.Add(item);
                continue;
            }

            SVC.Reward.ReceivePresent(item);
        }

        // unreceivableListをpresentList(所持プレゼントエンティティのリスト)から除外する
        foreach (var item in unreceivableList)
        {
            // After this loop presentList holds only received presents. Example: 5 shown with 2
            // capped gives a popup listing 3 received, then one listing the 2 capped.
            presentList.Remove(item);
        }

        ScrollView.SetAllItemVisible();

        // scrollにあるアイテムが受け取れないものだったら消さない
        foreach (Transform child in ScrollView.content.transform)
        {
            // A cell is kept only if its Id matches an unreceivable present; every other
            // CellPresent is removed.
            var cellPresent = child.GetComponent<CellPresent>();

            // CellPresentを持たない子はスキップする
            if (cellPresent == null)
            {
                continue;
            }

            // 受け取ることができる場合はリストから消去する
            if (unreceivableList.Any(x => x.Id == cellPresent.GetId()))
            {
                continue;
            }

            ScrollView.RemoveChild(child.gameObject);
        }

        // The no-item state is shown only when every present was received.
        if (unreceivableList.Count == 0)
        {
            OnReceiveAllItem();
        }

        StartCoroutine(PostReceive(presentList, unreceivableList));

        // The notification stays on while capped presents remain unreceived.
        GD.M.PlayerNotiEntity.Value.HasPresentNoti = unreceivableList.Count != 0;
    }

    // すべてのアイテムを受け取った時の関数
    private void OnReceiveAllItem()
    {
        TextNoItem.gameObject.SetActive(true);
        BtnReceiveAll.SetEnabled(false);
    }

    /// <summary>
    /// 受け取っていないプレゼントを新しい順に表示上限数まで取得
    /// </summary>
    /// <returns></returns>
    private List<PlayerPresentEntity> GetPresentList()
    {
        // Keeps presents that are neither deleted nor received, newest EarnedAt first, capped at
        // present_display_limit. With a limit of 50 and 60 pending, the 50 newest are returned.
        var displayLimit = (int)GM.I.GetParam("present_display_limit");
        var presentList =
            (from present in GD.M.PlayerPresentList
             where !present.Deleted && !present.HasReceived()
             orderby present.EarnedAt descending
             select present).Take(displayLimit).ToList();

        return presentList;
    }

    private void InitReceiveList()
    {
        var displayLimit = (int)GM.I.GetParam("present_display_limit");

        // The history uses the same cap as the present list but sorts by ReceivedAt, newest first.
        var receivedDataList =
            (from receivedItem in GD.M.PlayerPresentList
             where !receivedItem.Deleted && receivedItem.HasReceived()
             orderby receivedItem.ReceivedAt descending
             select receivedItem).Take(displayLimit).ToList();

        // The no-item text is hidden in history mode even when the history is empty.
        TextNoItem.gameObject.SetActive(false);
        TitlePresent.gameObject.SetActive(false);
        TitleReceive.gameObject.SetActive(true);

        TextBtnPresent.gameObject.SetActive(true);
        TextBtnReceive.gameObject.SetActive(false);

        BtnReceiveAll.SetEnabled(false);

        foreach (var info in receivedDataList)
        {
            var receiptHistory = Object.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellReceiptHistory")).GetComponent<CellReceiptHistory>();
            ScrollView.AddChild(receiptHistory.gameObject);
            receiptHistory.Init(info);
        }

        Object.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellBottomBuffer"), ScrollView.content);
    }

    /// <summary>
    /// 受取・受取履歴のリスト切替ボタン
    /// </summary>
    private void SwitchList()
    {
        Type = (Type == DisplayType.Present) ? DisplayType.Received : DisplayType.Present;

        InitList();
    }

    /// <summary>
    /// リストのリセット
    /// </summary>
    private void ClearContent()
    {
        // RemoveAll is followed by destroying every remaining child, such as the bottom buffer
        // that was added without AddChild.
        ScrollView.RemoveAll();

        foreach (Transform child in ScrollView.content.transform)
        {
            Destroy(child.gameObject);
        }
    }


    private IEnumerator PostReceive(List<PlayerPresentEntity> ReceivedList, List<PlayerPresentEntity> UnreceivableList)
    {
        // The received popup runs first and the unreceivable popup only after it closes, because
        // each one yields until its No button is pressed.
        if (ReceivedList != null)
        { 
            yield return ShowReceivedListPopup(ReceivedList);
        }
        
        if(UnreceivableList != null)
        {
            yield return ShowUnreceivableListPopup(UnreceivableList);
        }
    }

    private IEnumerator ShowReceivedListPopup(List<PlayerPresentEntity> ReceivedList)
    { 
        if (ReceivedList.Count == 0)
        {
            yield break;
        }

        var popup = Object.Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath(), true))
            .GetComponent<PopupCommon>();

        // 受け取ったアイテムを集約する辞書
        Dictionary<string, int> receivedDict = new Dictionary<string, int>();

        // Entries are totalled by display name, so two presents sharing a name of counts 100 and
        // 50 become one line of ✕150.
        foreach (var receivedItem in ReceivedList)
        {
            string itemName;    // アイテムの名前

            // Every Ball item is shown under one fixed name instead of a name looked up from its
            // reward.
            if (receivedItem.Type == ItemKey.Ball)
            {
                // フレンズの場合は本来固有フレンズのテーブルを指定しているため、仕方なく直接指定
                itemName = "フレンズ";
                
            }
            else
            {
                itemName = SVC.Reward.GetName(receivedItem.CommonReward.Type, receivedItem.CommonReward.Param);

            }

            // 辞書が持ってない場合は初期化する
            if (!receivedDict.ContainsKey(itemName))
            {
                receivedDict[itemName] = 0;
            }

            // 辞書に受け取ったアイテムを加える
            receivedDict[itemName] = receivedDict[itemName] + receivedItem.Count;
        }

        var desc = GM.I.GetWord("popup_item_receive_desc") + "\n\n";

        foreach (var descItem in receivedDict)
        {
            desc += string.Format("・{0}✕{1}\n", descItem.Key, descItem.Value);
        }

        // The popup shows only its No button, relabelled, and its handler ends the wait below.
        popup.Init(desc, true);
        popup.HideOkButton();

        popup.NoText.text = GM.I.GetWord("popup_item_count_limit_no");

        var isDisplaying = true;

        popup.NoEvent = () =>
        {
            popup.Hide();
            isDisplaying = false;
        };

        yield return new WaitUntil(() => !isDisplaying);
    }

    private IEnumerator ShowUnreceivableListPopup(List<PlayerPresentEntity> UnreceivableList)
    {
        if (UnreceivableList.Count == 0)
        {
            yield break;
        }

        var popup = Object.Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath(), true))
            .GetComponent<PopupCommon>();

        var desc = GM.I.GetWord("popup_item_count_limit_desc") + "\n\n";

        // Names are deduplicated and no counts are shown, so two capped presents of the same item
        // give one line.
        IEnumerable<string> unreceivableNameList = UnreceivableList.Select(x => SVC.Reward.GetName(x.CommonReward.Type, x.CommonReward.Param)).Distinct();

        foreach (var item in unreceivableNameList)
        {
            desc += "・" + item + "\n";
        }

        popup.Init(desc, true);
        popup.HideOkButton();

        popup.NoText.text = GM.I.GetWord("popup_item_count_limit_no");

        var isDisplaying = true;

        popup.NoEvent = () =>
        {
            popup.Hide();
            isDisplaying = false;
        };

        yield return new WaitUntil(() => !isDisplaying);
    }
}
