/*
 * Runs the login bonus scene. Start advances the stored login day, grants that day's reward,
 * resets video counts to their maxima, builds the character and day thumbnails, and starts the
 * intro coroutine. Taps are ignored until that coroutine finishes. The first tap then shows
 * tomorrow's item and comment, and the second tap, like the skip button, returns to the home
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusPresenter : BaseScenePresenter
{
  [SerializeField]
  private BaseAnimator Point;
  [SerializeField]
  private GameObject AnimPoint;
  [SerializeField]
  private BaseAnimator LoginTextPoint;
  [SerializeField]
  private BaseAnimator LoginTextPointColor;
  [SerializeField]
  private BaseAnimator LoginTextPointLine;
  [SerializeField]
  private GameObject CharaCanvas;
  [SerializeField]
  private Image Chara;
  [SerializeField]
  private BaseAnimator CharaAnimController;
  [SerializeField]
  private TextMeshProUGUI CharaName;
  [SerializeField]
  private Text CharaComment;
  [SerializeField]
  private BaseAnimator Item;
  [SerializeField]
  private BaseAnimator ItemBgEffect;
  [SerializeField]
  private Transform ItemTodayWrap;
  [SerializeField]
  private TextMeshProUGUI ItemDesc;
  CommonThumb ItemThumb;
  [SerializeField]
  private List<Transform> ItemWrapList;
  [SerializeField]
  private CommonButton BtnSkip;
  [SerializeField]
  private TouchEventPanel TouchPanel;

  /// <summary>
  /// Set only at the end of StartAnimation, so taps during the intro do nothing.
  /// </summary>
  bool CanTap = false;
  Phase CurrentPhase;
  LoginBonusEntity ItemInfoToday;
  private List<CommonThumb> ItemList = new List<CommonThumb>();

  protected override void Start()
  {
    base.Start();
    TouchPanel.EndEvent += OnTapScreen;
    BtnSkip.Event = () =>
    {
      SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.Home, false, false);
    };
    // This must run before InitUI and StartAnimation, because both use the entity it returns.
    ItemInfoToday = EarnLoginBonus();
    GD.M.PlayerVideoList.ToList().ForEach(entity =>
    {
      entity.Count = entity.VideoType.ObtainMaxCount();
    });
    InitUI(ItemInfoToday);
    StartCoroutine(StartAnimation(ItemInfoToday.Day));
  }

  /// <summary>
  /// Steps the stored login day forward with wraparound, grants that list entry as a login bonus
  /// reward, saves the new day and next update time, and logs the day. Example: with 7 bonuses and
  /// LoginDays 6, the index becomes 0 and bonusList[0] is granted.
  /// </summary>
  LoginBonusEntity EarnLoginBonus()
  {
    var bonusList = GD.M.LoginBonusList;
    var loginDay = GD.M.PlayerEntity.Value.LoginDays;
    loginDay = GetLoginDay(loginDay, bonusList.Count);
    var InfoToday = bonusList[loginDay];
    SVC.Reward.Earn(InfoToday, false, PresentOrigin.LoginBonus, string.Empty);
    GD.M.PlayerEntity.Value.LoginDays = loginDay;
    GD.M.PlayerEntity.Value.NextDateUpdateAt = GRUtil.GetNextDate();
    // ログイン日数のログ送信
    SVC.Ana.SendLoginDaysLogEvent(loginDay);
    return InfoToday;
  }

  void InitUI(LoginBonusEntity InfoToday)
  {
    var BallEntity = SVC.Entity.GetBallEntity(InfoToday.BallId);
    Chara.sprite = GRResourceCommon.LoadSprite("Textures/chara_story/" + BallEntity.StoryImage);
    Chara.GetComponent<CharaPositionAdjuster>().AdjustByGaze();
    UpdateCharaComment(BallEntity.Name, InfoToday.DescItemToday);
    var RectTransform = CharaCanvas.GetComponent<RectTransform>();
    RectTransform.localScale = Vector2.one;
    RectTransform.position = Vector2.zero;
    ItemThumb = CommonThumb.CreatePrefab(InfoToday, ItemTodayWrap);
    var bonusList = GD.M.LoginBonusList;
    // ItemWrapList needs at least as many slots as the bonus list, since it is indexed in step
    // with it.
    for (int i = 0; i < bonusList.Count; i++)
    {
      var thumb = CommonThumb.CreatePrefab(bonusList[i], ItemWrapList[i]);
      ItemList.Add(thumb);
      // 押したあとには表示するアニメをスキップして即表示する
      if (i + 1 <= InfoToday.Day - 1)
      {
        // With Day 3, thumbnails 0 and 1 jump straight to their stamped state, while thumbnail 2,
        // today's, is stamped later by StartAnimation with ItemList[Day - 1].
        thumb.GetComponent<BaseAnimator>().SkipAnimation("Item_Stamp");
      }
    }
  }

  /// <summary>
  /// Runs the intro in order. Each PlayCoroutine finishes before the next step, and the background
  /// effect and today's stamp wait until AnimPoint becomes active; the last step enables taps.
  /// </summary>
  IEnumerator StartAnimation(int CurrentDay)
  {
    Point.Play("14_scene_keep");
    LoginTextPointColor.Play("14_text_keep");
    GRAudioManager.Instance.PlaySE (ResourcesData.SeLoginCutin);
    yield return null;
    yield return LoginTextPointLine.PlayCoroutine("14_text_keep");
    yield return null;
    yield return Point.PlayCoroutine("14_scene_out");
    CharaAnimController.Play("Jump");
    yield return null;
    yield return LoginTextPoint.PlayCoroutine("14_login_in");
    // The voice is skipped when it holds the MasterNull marker.
    if (ItemInfoToday.Voice != GlobalWord.MasterNull)
    {
      GRAudioManager.Instance.PlaySE (ItemInfoToday.Voice);
    }
    GRAudioManager.Instance.PlaySE (ResourcesData.SeLoginItem);
    Item.Play("14_item_in");
    yield return new WaitUntil(() => AnimPoint.activeSelf);
    ItemBgEffect.Play("14_EF_in", "in");
    ItemBgEffect.Play("14_EF_loop", "Base");
    var animator = ItemList[CurrentDay - 1].GetComponent<BaseAnimator>();
    animator.Play("Item_Stamp");
    CanTap = true;
  }

  void OnTapScreen(UnityEngine.EventSystems.PointerEventData EventData)
  {
    if (!CanTap)
      return;
    switch (CurrentPhase)
    {
      case Phase.ItemToday:
        ItemBgEffect.Play("14_EF_in", "in");
        ItemBgEffect.Play("14_EF_loop", "Base");
        Item.Play("14_item_Jump");
        GRAudioManager.Instance.PlaySE (ResourcesData.SeLoginItem);
        ItemDesc.text = "あしたはコレ！";
        ItemDesc.color = GRUtil.GetColorFromCode("#734900");
        // Today's thumbnail is destroyed, and tomorrow's is built in the same slot.
        Destroy(ItemThumb.gameObject);
        var LoginBonusList = GD.M.LoginBonusList;
        var LoginDays = GD.M.PlayerEntity.Value.LoginDays;
        // LoginDays was already advanced by EarnLoginBonus, so stepping it again gives tomorrow;
        // with 7 bonuses and LoginDays 6, tomorrow is index 0.
        var tmpDay = GetLoginDay(LoginDays, LoginBonusList.Count);
        LoginBonusEntity InfoTomorrow = LoginBonusList[tmpDay];
        CommonThumb.CreatePrefab(InfoTomorrow, ItemTodayWrap);
        UpdateCharaComment(SVC.Entity.GetBallEntity(ItemInfoToday.BallId).Name, ItemInfoToday.DescItemTomorrow);
        // 翌日のアイテムのボイスがあれば再生する
        if (ItemInfoToday.VoiceNext != GlobalWord.MasterNull)
        {
          GRAudioManager.Instance.StopSE ();
          GRAudioManager.Instance.PlaySE (ItemInfoToday.VoiceNext);
        }
        // Advancing the phase makes the next tap leave for home.
        CurrentPhase = Phase.ItemTomorrow;
        break;
      case Phase.ItemTomorrow:
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.Home, false, false);
        break;
      default:
        break;
    }
  }

  void UpdateCharaComment(string Name, string Comment)
  {
    CharaName.text = Name;
    CharaComment.text = Comment;
  }

  #region 入力

  /// <summary>
  /// 現在のログイン日数と日数の最大値をを元に、次の日にち数を取得します
  /// </summary>
  /// <returns>The login day.</returns>
  /// <param name="CurrentDay">Current day.</param>
  private int GetLoginDay(int CurrentDay, int ItemCount)
  {
    // Adds one and wraps to 0 once the result reaches ItemCount: (2, 7) gives 3 and (6, 7) gives
    // 0.
    CurrentDay++;
    if (ItemCount <= CurrentDay)
    {
      CurrentDay = 0;
    }
    return CurrentDay;
  }

  #endregion

  private enum Phase
  {
    ItemToday,
    ItemTomorrow
  }
}
