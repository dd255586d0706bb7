/*
 * Debug menu whose Bind subscribes the serialized sliders and buttons with UniRx and routes each
 * one to game services through the SVC, GD and GM shortcuts. Buttons that need a choice
 * instantiate a DebugList prefab under this transform and add one labelled entry per option, each
 * running its action when picked. OnLogMessage appends colored log lines to LogText and trims it
 * to a fixed length, while OnToggleLog shows or hides the panel and the scroll view together.
 * Start destroys the GameObject on its first frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using System;

/// <summary>
/// デバッグメニュー
/// </summary>
public class LogMenu : MonoBehaviour
{
    /// <summary>
    /// Receives the formatted log lines; OnLogMessage rewrites its whole text each time.
    /// </summary>
    [SerializeField]
    private Text LogText;

    /// <summary>
    /// LogButton and NewLogButton have their image color cleared whenever OnToggleLog runs.
    /// </summary>
    [SerializeField]
    private Button LogButton;

    [SerializeField]
    private Button NewLogButton;

    /// <summary>
    /// Shown and hidden together with LogScrollView by OnToggleLog.
    /// </summary>
    [SerializeField]
    private GameObject Panel;

    /// <summary>
    /// ゲーム速度変化用のスライダー
    /// </summary>
    [SerializeField]
    private Slider TimeScaleSlider;

    /// <summary>
    /// スロー発動時のゲーム速度変化用のスライダー
    /// </summary>
    [SerializeField]
    private Slider SlowTimeScaleSlider;

    /// <summary>
    /// ステージの途中から始めるボタン
    /// </summary>
    [SerializeField]
    private Button ForceStartButton;

    /// <summary>
    /// もろもろ増やすボタン
    /// </summary>
    [SerializeField]
    private Button IncreaseCoinSButton;
    /// <summary>
    /// Adds 10,000,000 coins, a thousand times the amount of IncreaseCoinSButton.
    /// </summary>
    [SerializeField]
    private Button IncreaseCoinMButton;
    /// <summary>
    /// Sets CStatus.ExpFactor to 1000; nothing in this class sets it back.
    /// </summary>
    [SerializeField]
    private Button ChangeExpFactorButton;

    /// <summary>
    /// Draws lottery balls until the party's maximum ball count is reached.
    /// </summary>
    [SerializeField]
    private Button FullBallButton;

    /// <summary>
    /// ボールGETボタン
    /// </summary>
    [SerializeField]
    private Button BallGetButton;

    /// <summary>
    /// アイテム追加ボタン
    /// </summary>
    [SerializeField]
    private Button ItemButton;

    /// <summary>
    /// ストーリー画面へ移動ボタン.
    /// </summary>
    [SerializeField]
    private Button StoryButton;

    /// <summary>
    /// プレゼント画面へ移動ボタン.
    /// </summary>
    [SerializeField]
    private Button PresentButton;

    /// <summary>
    /// Lists the same rewards as PresentButton but calls Earn with true instead of false as its
    /// second argument.
    /// </summary>
    [SerializeField]
    private Button EarnDirectlyButton;

    /// <summary>
    /// ボールGETのIDのINPUTフィールド
    /// </summary>
    [SerializeField]
    private InputField InputBallId;

    /// <summary>
    /// ボールGETの回数のINPUTフィールド
    /// </summary>
    [SerializeField]
    private InputField InputBallCount;

    /// <summary>
    /// ログのテキストのスクロールビュー
    /// </summary>
    [SerializeField]
    private GameObject LogScrollView;

    /// <summary>
    /// 解放用に全ステージ
    /// </summary>
    [SerializeField]
    private Button ReleaseStage;

    /// <summary>
    /// ReleaseAreaId and ReleaseStageId are parsed as integers and passed to UnLockNextStage.
    /// </summary>
    [SerializeField]
    private InputField ReleaseAreaId;

    [SerializeField]
    private InputField ReleaseStageId;

    /// <summary>
    /// Opens a list of three resets, for presents, balls and items, each saving player data
    /// afterwards.
    /// </summary>
    [SerializeField]
    private Button DataResetButton;

    [SerializeField]
    private GameObject Fps;

    /// <summary>
    /// すでに起動しているかどうか.
    /// 起動中ならtrue
    /// </summary>
    private bool IsStart;

    /// <summary>
    /// Removes the whole GameObject, with this component, on its first frame.
    /// </summary>
    private void Start()
    {
		Destroy(gameObject);
    }

    /// <summary>
    /// Only sets the IsStart flag the first time; later calls change nothing.
    /// </summary>
    private void DebugStart()
    {
        if (!IsStart)
        {
            IsStart = true;
        }
    }

    private void Bind()
    {
        // Skip(1) drops the current value the UniRx observable emits on subscribe, so binding
        // alone does not change the time scale; AddTo ends the subscription when this object is
        // destroyed.
        TimeScaleSlider.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(amount =>
            {
                OnChangeTimeScale(amount);
            }).AddTo(this);

        SlowTimeScaleSlider.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(amount =>
            {
                OnChangeSlowTimeScale(amount);
            }).AddTo(this);

        // Re-initialises the game manager before switching to the Home scene.
        ForceStartButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                GM.I.Init();
                GRSceneManagerExt.ChangeScene(GRSceneManager.Instance, GRSceneManager.MainScene.Home);
            }).AddTo(this);

        IncreaseCoinSButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                SVC.Item.AddItem(ItemKey.Coin, 10000, PresentOrigin.Debug);
            }).AddTo(this);

        IncreaseCoinMButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                SVC.Item.AddItem(ItemKey.Coin, 10000000, PresentOrigin.Debug);
            }).AddTo(this);

        ChangeExpFactorButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                SVC.CStatus.ExpFactor = 1000;
            }).AddTo(this);


        FullBallButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                // Number of balls still missing; for example, a maximum of 100 with 97 owned gives
                // 3 draws, and zero or a negative value draws none.
                int for_num = SVC.Party.GetMaxBallCount() - GD.M.PlayerBallList.Count;
                for(int i = 0; i < for_num; i++)
                {
                    // Each draw passes 1 to GetLotBall and hands the drawn ball to BallGet.
                    SVC.Ball.BallGet(SVC.Gacha.GetLotBall(1));
                }
            }).AddTo(this);

        BallGetButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                // An id of "0" or an empty field adds nothing; otherwise the count field decides
                // how many copies are added.
                if(InputBallId.text == "0" || InputBallId.text == string.Empty)
                    return;

                // The count text is parsed again on each pass; a count of 0 or less adds no ball.
                for (int i = 0; i < int.Parse(InputBallCount.text); i++)
                {
                    SVC.Ball.BallGet(int.Parse(InputBallId.text));
                }
            }).AddTo(this);

        ItemButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                // Adds 10 of every entry in GD.M.ItemList, which is a separate list from
                // PlayerItemList.
                for (int i = 0; i < GD.M.ItemList.Count; i++)
                {
                    SVC.Item.AddItem(GD.M.ItemList[i].ItemKey, 10, PresentOrigin.Debug);
                }
            }).AddTo(this);

        StoryButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                // Loads and instantiates a fresh DebugList under this menu on every click.
                DebugList list = GameObject.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList"), this.transform).GetComponent<DebugList>();
                foreach (var info in GD.M.StoryList)
                {
                    list.AddItem(info.Title, () =>
                    {
                        // foreach gives each lambda its own info, so every entry starts its own
                        // story, with MainScene.None as the second argument.
                        SVC.Story.StartStory(info.Key, GRSceneManager.MainScene.None);
                    });
                }
            }).AddTo(this);

        PresentButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                DebugList list = GameObject.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList"), this.transform).GetComponent<DebugList>();
				foreach (StageRewardEntity info in GD.M.RewardList)
                {
					// The label shows the reward's Type and Count, so a Count of 5 reads as "…
					// を5個付与".
					string label = string.Format("{0} を{1}個付与", info.Type, info.Count);
					list.AddItem(label, () =>
					{
						SVC.Reward.Earn(info, false, PresentOrigin.Debug);
                    });
                }
            }).AddTo(this);
        EarnDirectlyButton.OnClickAsObservable()
        .Subscribe(_ =>
        {
            DebugList list = GameObject.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList"), this.transform).GetComponent<DebugList>();
			foreach (StageRewardEntity info in GD.M.RewardList)
			{
				string label = string.Format("{0} を{1}個付与", info.Type, info.Count);
				list.AddItem(label, () =>
				{
					SVC.Reward.Earn(info, true, PresentOrigin.Debug);
				});
			}
		}).AddTo(this);

        ReleaseStage.OnClickAsObservable()
            .Subscribe(_ =>
            {
                // Both fields are parsed before the call, so the stage is unlocked only when both
                // hold integer text.
                int area_id = int.Parse(ReleaseAreaId.text);
                int stage_id = int.Parse(ReleaseStageId.text);
                SVC.Stage.UnLockNextStage(area_id, stage_id);
            });

        DataResetButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                DebugList list = GameObject.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugList"), this.transform).GetComponent<DebugList>();
                list.AddItem("プレゼントデータリセット", () =>
                {
                    // Empties the player's presents and saves at once.
                    GD.M.PlayerPresentList.Clear();
                    GD.M.SavePlayerData();
                });
                list.AddItem("ボールデータリセット", () =>
                {
                    // Balls are cleared first so the init_ball_list balls make up the whole
                    // collection.
                    GD.M.PlayerBallList.Clear();

                    // init_ball_list is a comma-separated list of ball ids read through GetWord.
                    var ball_list = GM.I.GetWord("init_ball_list");
                    var ball_ids = ball_list.Split(',');

                    // Appends MaxPartyBoxCount parties numbered from 1, each titled with the
                    // party_init_title word plus its number.
                    foreach (var i in System.Linq.Enumerable.Range(0, GlobalParameter.MaxPartyBoxCount))
                    {
                        PlayerPartyEntity party = new PlayerPartyEntity();

                        party.Id = i + 1;
                        party.Title = GM.I.GetWord("party_init_title") + (i + 1).ToString();

                        GD.M.PlayerPartyList.Add(party);
                    }

                    // Slot i of each of the first MaxPartyBoxCount parties gets the id of the i-th
                    // initial ball; for example, "3,7" puts ball 3 in slot 0 and ball 7 in slot 1
                    // of every party.
                    foreach (var i in System.Linq.Enumerable.Range(0, ball_ids.Length))
                    {
                        var ball_key = int.Parse(ball_ids[i]);
                        var ball = SVC.Ball.BallGet(ball_key);
                        // Clears the IsNew flag on each starting ball.
                        ball.IsNew = 0;
                        foreach (var j in System.Linq.Enumerable.Range(0, GlobalParameter.MaxPartyBoxCount))
                        {
                            GD.M.PlayerPartyList[j][i] = ball.Id;
                        }
                    }
                    // Saved once, after both the balls and the parties are rebuilt.
                    GD.M.SavePlayerData();
                });
                list.AddItem("アイテムデータリセット", () =>
                {
                    // Cleared before InitPlayerItemList, so the rebuilt list starts empty.
                    GD.M.PlayerItemList.Clear();

                    // 初期値をつくる
                    GM.I.InitPlayerItemList();

                    GD.M.SavePlayerData();
                });
            }).AddTo(this);

    }

    /// <summary>
    /// ゲーム速度の変更
    /// </summary>
    /// <param name="amount"></param>
    private void OnChangeTimeScale(float amount)
    {
        // Values at or below 0.1 become 0.1, then the result is scaled by 5: slider 0 gives 0.5,
        // 0.5 gives 2.5, and 1 gives 5.
        amount = (amount <= 0.1f) ? 0.1f : amount;

        amount = amount * 5f;

        // The engine time scale and GlobalTimeScale are both written, so they stay equal; the slow
        // slider writes the same pair, so whichever slider moved last wins.
        Time.timeScale = amount;
        GM.I.GlobalTimeScale = amount;
    }

    /// <summary>
    /// スロー時のゲーム速度の変更
    /// </summary>
    /// <param name="amount"></param>
    private void OnChangeSlowTimeScale(float amount)
    {
        // The floor is 0.01 with no multiplier, so a slider value of 0.2 sets a time scale of 0.2.
        amount = (amount <= 0.01f) ? 0.01f : amount;

        Time.timeScale = amount;
        GM.I.GlobalTimeScale = amount;
    }

    /// <summary>
    /// Every 3 seconds posts a ranking score under a newly generated identity: token "0", plus a
    /// user id and a name from GenarateUserID with 12 and 5.
    /// </summary>
    private void SendRankDummyData()
    {
        // ランキングにデータを送る
        Observable.Interval(TimeSpan.FromSeconds(3))
            .Subscribe(_ =>
            {
                SVC.Event.SetGrainerToken("0");
                GD.M.PlayerEntity.Value.EventUserId = GRUtil.GenarateUserID(12);
                GD.M.PlayerEntity.Value.EventName = GRUtil.GenarateUserID(5);
                // int Random.Range excludes the upper bound, so scores run from 1 to 99.
                int score = UnityEngine.Random.Range(1, 100);

                // The score is sent only inside the callback passed to RegisterRanking.
                SVC.Event.RegisterRanking(() =>
                {
                    SVC.Event.SendRankingScore(score, null);
                });
            }).AddTo(this);
    }

    /// <summary>
    /// ログ出力
    /// </summary>
    /// <param name="i_logText"></param>
    /// <param name="i_stackTrace"></param>
    /// <param name="i_type"></param>
    private void OnLogMessage(string i_logText, string i_stackTrace, LogType i_type)
    {
        // Empty messages are dropped before any formatting.
        if (string.IsNullOrEmpty(i_logText))
            return;

        // Stack traces are appended only for Error, Exception and Assert; warnings and plain logs
        // get no trace.
        if (!string.IsNullOrEmpty(i_stackTrace))
        {
            switch (i_type)
            {
                case LogType.Error:
                case LogType.Exception:
                case LogType.Assert:
                    {
                        i_logText += System.Environment.NewLine + i_stackTrace;
                        break;
                    }
            }
        }

        // 色の設定
        switch (i_type)
        {
            // Rich-text color tags: red for Error, Exception and Assert, yellow for Warning, and
            // none for other types.
            case LogType.Error:
            case LogType.Exception:
            case LogType.Assert:
                {
                    // 赤色で表示
                    i_logText = string.Format("<color=red>{0}</color>", i_logText);
                    break;
                }
            case LogType.Warning:
                {
                    // 黃色で表示
                    i_logText = string.Format("<color=yellow>{0}</color>", i_logText);
                    break;
                }
            default:
                break;
        }

        // ログの表示処理
        string v = LogText.text + i_logText + System.Environment.NewLine;

        int length = v.Length;
        int SHOWN_STRING_LENGTH = 14000;

        // Keeps only the newest 14000 characters: 13990 existing plus a 30-character line is
        // 14020, so the first 20 are cut.
        if (length > SHOWN_STRING_LENGTH)
        {
            int excess = length - SHOWN_STRING_LENGTH;
            v = v.Substring(excess, SHOWN_STRING_LENGTH);
        }

        LogText.text = v;
    }

    private void OnToggleLog()
    {
        // Both button colors are cleared on every toggle, whether opening or closing.
        LogButton.image.color = Color.clear;
        NewLogButton.image.color = Color.clear;
        DebugStart();
        // Panel reads LogScrollView's state before the next line flips it, so both end in the same
        // state; swapping the two lines would leave them opposite.
        Panel.gameObject.SetActive(!LogScrollView.active);
        LogScrollView.SetActive(!LogScrollView.active);
    }
}
