/*
 * Opens the stage select screen for the current area. It sets the title from the area info and
 * initialises and reloads the stage table. Then it either enables all push subscriptions or shows
 * the review popup; push takes precedence, and at most one of the two happens per start.
 */
using System;
using UnityEngine;

public class StagePresenter : BaseScenePresenter
{
    [SerializeField] private StageTitle Title;
    [SerializeField] private GameObject BackButtonObject;
    [SerializeField] private StageSelectTableModel TableModel;

    protected override void Start()
    {
        base.Start();
        TitleInit();
        CellInit();
        if (SVC.Push.ShouldShowPushPermission())
        {
            SVC.Push.SetSubscribeAll(true);
        }
        else if (SVC.Common.ShouldShowReview())
        {
            PopupReview popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Review))).GetComponent<PopupReview>();
            popup.Init(PopupReview.Type.Review);
        }
    }

    /// <summary>
    /// タイトルの初期化
    /// </summary>
    protected void TitleInit()
    {
        AreaDTO entity = SVC.Stage.GetAreaInfo(SVC.Block.AreaId);
        Title.Init(entity.Type, entity.BgImage);
    }

    /// <summary>
    /// セルの初期化
    /// </summary>
    protected void CellInit()
    {
        TableModel.Initialize();
        TableModel.ReloadModel(false);
    }
}
