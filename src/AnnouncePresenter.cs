/*
 * Shows announcements grouped by AnnounceType tab and split into pages. Start loads every type's
 * pages from SVC.Announce into AnnounceInfoDict, selects the first value Enum.GetValues returns,
 * and subscribes to each tab toggle. A tab change resets the page buttons to that tab's page count
 * and reloads the list, and a page change reloads it at PageButtonView.CurrentPageIndex. Tapping a
 * cell marks that announcement read and opens its popup.
 */
using System.Linq;

using System;

using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class AnnouncePresenter : BaseScenePresenter
{
    [SerializeField]
    private List<AnnounceTabToggle> TabToggles = new List<AnnounceTabToggle>();

    private AnnouncePageButtonView PageButtonView;

    public AnnounceType CurrentTabType;

    /// <summary>
    /// Indexed as [tab type][page][cell]; each inner list is one page of announcements.
    /// </summary>
    private Dictionary<AnnounceType, List<List<AnnounceDTO>>> AnnounceInfoDict;

    private int CurrentPageIndex;

    [SerializeField]
    private GameObject AnnouncePageButtonView;

    protected override void Start()
    {
        base.Start();

        #region Announce生成
        InitAnnounceInfo();

        TabToggles.ForEach(tab =>
        {
            // Skipping the value present at subscription means OnChangeTab fires only on later tab
            // changes.
            tab.Status.SkipLatestValueOnSubscribe().Subscribe(changedTabType => { OnChangeTab(changedTabType); }); ;
            tab.SyncViewAndToggle();
        });

        // Must be assigned before InitPageButtonView and ReloadListView, which both read it.
        PageButtonView = this.AnnouncePageButtonView.GetComponent<AnnouncePageButtonView>();

        InitPageButtonView();

        ReloadListView();
        #endregion

    }

    private void InitAnnounceInfo()
    {
        AnnounceInfoDict = new Dictionary<AnnounceType, List<List<AnnounceDTO>>>();

        var _announceType = Enum.GetValues(typeof(AnnounceType)).OfType<AnnounceType>().ToList();

        foreach(var _type in _announceType)
        {
            AnnounceInfoDict.Add(_type, SVC.Announce.GetPageInfoList(_type));
        }

        CurrentTabType = _announceType.First();
    }

    private void InitPageButtonView()
    {
        if (!this.AnnounceInfoDict.ContainsKey(this.CurrentTabType))
        {
            // A tab type with no entry still gets one page button.
            PageButtonView.SetPageButtonInfo(1, OnChangePage);
        }
        else
        {
            PageButtonView.SetPageButtonInfo(AnnounceInfoDict[CurrentTabType].Count, OnChangePage);
        }
    }

    private void ReloadListView()
    {
        var _targetList = new List<AnnounceDTO>();
        if (this.AnnounceInfoDict.ContainsKey(this.CurrentTabType) && 0 < AnnounceInfoDict[CurrentTabType].Count)
        {
            // Relies on PageButtonView.CurrentPageIndex being below this tab's page count; a tab
            // with zero pages shows the empty list instead.
            _targetList = AnnounceInfoDict[CurrentTabType][PageButtonView.CurrentPageIndex];

        }

        this.gameObject.GetComponent<AnnounceView>().UpdateListView(_targetList);

    }

    private void OnChangeTab(AnnounceType TabType)
    {
        // Reselecting the current tab does nothing, so the page buttons and list keep their state.
        if (this.CurrentTabType == TabType) { return; }

        this.CurrentTabType = TabType;
        InitPageButtonView();
        ReloadListView();

    }

    public void OnChangePage()
    {
        ReloadListView();
    }

    public void OnTappedCell(int Index)
    {
        // Index is the cell position within the current page, so the same tab and page index must
        // still be current when the tap arrives.
        AnnounceInfoDict[CurrentTabType][PageButtonView.CurrentPageIndex][Index].IsNew = false;
        var _dto = AnnounceInfoDict[CurrentTabType][PageButtonView.CurrentPageIndex][Index];

        SVC.Announce.UpdateToAleareadyRead(_dto.Entity.Id);

        ShowPopup(_dto);

    }

    public void ShowPopup(AnnounceDTO dto)
    {
        var _popup = GameObject.Instantiate(GRResourceCommon.LoadPrefab(SVC.Announce.GetPopupPrefabPath(dto))).GetComponent<PopupAnnounce>();

        _popup.InitPopup(dto);
    }
}
