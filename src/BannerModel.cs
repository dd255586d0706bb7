/*
 * Cycles a gacha banner image through the currently running premiere gacha list and opens the
 * gacha selection scene when the banner is tapped. Init fetches the list and hides the banner and
 * its dots if the list is empty. Otherwise it starts a repeating timer that calls SwitchImage.
 * Each SwitchImage call advances the shared CurrentIndex, loads that gacha's sprite, highlights
 * the matching dot and rebinds the touch handlers. The touch handlers share CanLaunchEndEvent and
 * TouchBeganPoint: the began handler arms a tap, the move handler disarms it, and the end handler
 * acts only if it is still armed.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ガチャ選択画面のスワイプを管理するクラス
/// </summary>
public class BannerModel : MonoBehaviour {

    //フィールド
    /// <summary>
    /// バナーとして表示する画像
    /// </summary>
    Image BannerImage;
    /// <summary>
    /// ドットグループ
    /// </summary>
    DotGroup BannerDotGroup;
    /// <summary>
    /// 現在表示中のバナーインデックス
    /// </summary>
    int CurrentIndex;
    /// <summary>
    /// 遷移する情報が含まれたガチャリスト
    /// </summary>
    List<GachaEntity> GachaInfoList = new List<GachaEntity>();
    /// <summary>
    /// スワイプが押せなくなる移動距離指定値
    /// </summary>
    int TouchMoveDistanceLimit = 50;
    /// <summary>
    /// 遷移できるようにするためのフラグ
    /// </summary>
    bool CanLaunchEndEvent;
    /// <summary>
    /// 開始位置の指で触ったポイント
    /// </summary>
    Vector2 TouchBeganPoint;

    //メソッド
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="Banner"></param>
    /// <param name="DotGroup"></param>
    public void Init(Image Banner, DotGroup DotGroup) {
        this.BannerImage = Banner;
        this.BannerDotGroup = DotGroup;
        this.GachaInfoList = SVC.Entity.GetCurrentPremiereGachaList();

        //開催バナーがない場合は、何もせず早期リターン
        if (this.GachaInfoList.Count == 0) {
            Banner.gameObject.SetActive(false);
            DotGroup.gameObject.SetActive(false);
            return;
        }

        // Starts one before the first entry so that the timer's first tick moves it to 0 and shows
        // the first banner.
        this.CurrentIndex = -1;
        DotGroup.AddDots(this.GachaInfoList.Count);

        // The due time is zero, so the first switch happens right away, then repeats at the
        // configured interval; AddTo ends the subscription when this component is destroyed.
        Observable.Timer(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(GM.I.GetParam("home_banner_display_interval"))).Subscribe(_ => {this.SwitchImage(); }).AddTo(this);
    }

    /// <summary>
    /// データのバナーを切り替える
    /// </summary>
    void SwitchImage() {

        this.CurrentIndex++;
        // Wraps back to the start; with 3 gachas the index runs 0, 1, 2, 0, and so on.
        if (this.GachaInfoList.Count <= this.CurrentIndex) this.CurrentIndex = 0;

        GachaEntity gachaInfo = this.GachaInfoList[this.CurrentIndex];

        //プレミア・チケットガチャは4桁、それ以外は3桁でゼロ埋めする
        string id = string.Empty;
        // The banner id is zero-padded by type: BannerId 7 becomes "0007" for Premiere or Ticket
        // and "007" for any other type.
        if (gachaInfo.Type == GachaKey.Premiere || gachaInfo.Type == GachaKey.Ticket)
        {
            id = string.Format("{0:D4}", gachaInfo.BannerId);
        }
        else
        {
            id = string.Format("{0:D3}", gachaInfo.BannerId);
        }


        this.BannerImage.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BannerGachaPath + gachaInfo.Type + "/bn_gacha_" + GRUtil.GetGachaDirectoryName(gachaInfo.Type) + "_" + id, false));

        this.BannerDotGroup.SetSelected(this.CurrentIndex);

        //各バナー画像にイベントを設定
        BannerImage.GetComponent<TouchEventPanel>().BeganEvent = _ => {
            CanLaunchEndEvent = true;
            TouchBeganPoint = TouchManager.GetPosition();
        };
        BannerImage.GetComponent<TouchEventPanel>().MoveEvent = _ => {
            float lDistance = (TouchBeganPoint - TouchManager.GetPosition()).magnitude;
            // Once the finger has moved 50 or more units from where it touched down, the touch
            // counts as a swipe and stays disarmed until the next touch begins.
            if (TouchMoveDistanceLimit <= lDistance) {
                CanLaunchEndEvent = false;
            }
        };
        BannerImage.GetComponent<TouchEventPanel>().EndEvent = _ => {
            if (!CanLaunchEndEvent) return;
            // The gacha id is stored for the selection scene before the scene change starts.
            SVC.Gacha.ReturnGachaId = gachaInfo.GachaId;
            GRSceneManagerExt.ChangeScene(SingletonMonoBehaviour<GRSceneManager>.Instance, GRSceneManager.MainScene.SelectGacha);
        };
    }
}
