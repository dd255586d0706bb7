/*
 * Shows the global menu. A background tap plays Screen_Out and then destroys the menu. The
 * notification icons start from the current flags and then follow watchers bound to this object,
 * and the event banner refreshes every second.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

public class GlobalMenuPresenter : BaseAnimator
{
  [SerializeField]
  private TouchEventPanel BackGround;
  [SerializeField]
  private GameObject HomeNotiIcon;
  [SerializeField]
  private GameObject PresentNotiIcon;
  [SerializeField]
  private GameObject AnnounceNotiIcon;
  [SerializeField]
  private GameObject GachaNotiIcon;
  [SerializeField]
  private PrefabInPrefab BannerWrapper;
  private CellEvent Banner;

  // Use this for initialization
  void Start()
  {
    this.BackGround.EndEvent = new Action<PointerEventData>((eventData) =>
    {
      this.Play("Screen_Out", () =>
      {
        if (this != null)
        {
          Destroy(this.gameObject);
        }
      });
    });
    this.HomeNotiIcon.SetActive(GD.M.PlayerNotiEntity.Value.HasHomeNoti);
    this.PresentNotiIcon.SetActive(GD.M.PlayerNotiEntity.Value.HasPresentNoti);
    this.AnnounceNotiIcon.SetActive(GD.M.PlayerNotiEntity.Value.HasAnnounceNoti);
    // The gacha icon depends on whether normal or ticket gacha can be played, not on a stored
    // notification flag.
    this.GachaNotiIcon.SetActive(SVC.Gacha.CanPlayNormalAndTicketGacha());
    SVC.Noti.WatchPresentNoti(new Action<bool>(isNew =>
    {
      PresentNotiIcon.SetActive(isNew);
    }), gameObject);
    SVC.Noti.WatchHomeNoti(new Action<bool>(isNew =>
    {
      HomeNotiIcon.SetActive(isNew);
    }), gameObject);
    SVC.Noti.WatchAnnounceNoti(new Action<bool>(isNew =>
    {
      AnnounceNotiIcon.SetActive(isNew);
    }), gameObject);
    Banner = BannerWrapper.Child.GetComponentInChildren<CellEvent>();
    UpdateBanner();
    // The one-second timer is bound to the banner wrapper's object, so it stops when that object
    // is destroyed.
    Observable.Interval(TimeSpan.FromSeconds(1))
    .Subscribe(_ =>
    {
      UpdateBanner();
    }).AddTo(BannerWrapper.gameObject);
  }

  private void UpdateBanner()
  {
    // While an event runs, each call re-initializes the banner and replaces its tap handler, which
    // sets the event stage type, moves to area select and destroys the menu; otherwise the banner
    // is hidden.
    if (SVC.Event.IsInEvent())
    {
      BannerWrapper.gameObject.SetActive(true);
      EventEntity entity = SVC.Event.GetNowEventInfo();
      Banner.Init(entity);
      Banner.OnTapBtn = new Action(() =>
      {
        SVC.Stage.StageTypeValue = StageType.Event;
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.SelectArea, false, false);
        if (this != null)
          Destroy(this.gameObject);
      });
    }
    else
    {
      BannerWrapper.gameObject.SetActive(false);
    }
  }
}
