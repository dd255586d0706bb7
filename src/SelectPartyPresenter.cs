/*
 * Drives the party editing screen as pages, one per party box. Start makes this scene active,
 * sizes the scroll and page control to MaxPartyBoxCount, fills every page from SVC.Party and jumps
 * to the player's saved party. Page changes write the index back to the player entity and refresh
 * the name and total HP. Dragging balls within a page saves the new order through ChangeParty.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectPartyPresenter : MonoBehaviour, ITable
{
    [SerializeField] private Transform PageContent;
    [SerializeField] private Button RightArrowButton;
    [SerializeField] private Button LeftArrowButton;
    [SerializeField] private CommonButton RecommendButton;
    [SerializeField] private OnceCommonButton TutorialDummyButton;
    [SerializeField] private GroupNameInputField GroupName;
    [SerializeField] private SumHpText SumHp;
    [SerializeField] public InfiniteScroll Viewport;
    [SerializeField] private PageControl PageControl;

    private void Start()
    {
        // SM変更
        SceneManager.SetActiveScene(gameObject.scene);

        Viewport.Init(GlobalParameter.MaxPartyBoxCount);
        PageControl.Init(GlobalParameter.MaxPartyBoxCount);
        Bind();
        UpdateTable();
        PageControl.JumpPage(GD.M.PlayerEntity.Value.PartyIndex);
    }

    /// <summary>
    /// バインド
    /// </summary>
    private void Bind()
    {
        // Skip(1) drops the first value the page stream emits, and DistinctUntilChanged ignores
        // repeats of the same page.
        PageControl.CurrentPage.Skip(1).DistinctUntilChanged().Subscribe(page =>
        {
            GD.M.PlayerEntity.Value.PartyIndex = page;
            GroupName.UpdateGroupName();
            SumHp.UpdateHpText();
        }).AddTo(this);

        RightArrowButton.OnClickAsObservable().Subscribe(_ => PageControl.NextPage(Direction.Right)).AddTo(this);
        LeftArrowButton.OnClickAsObservable().Subscribe(_ => PageControl.NextPage(Direction.Left)).AddTo(this);

        RecommendButton.Event = () =>
        {
            PlayerSortEntity entity = SVC.Party.GetSortEntityFromSceneType(GRSceneManager.Instance.NowSceneInfo.Scene);
            PopupRecommend popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Recommend))).GetComponent<PopupRecommend>();
            // The popup receives this presenter through its ITable interface.
            popup.Init(entity, this);
        };
        return;
    }

    /// <summary>
    /// テーブルを更新
    /// </summary>
    public void UpdateTable()
    {
        // The first child of PageContent is skipped, and PartyIndex counts only the children after
        // it, so the second child shows party 0.
        bool IsEditableCell = true;
        int PartyIndex = 0;
        foreach (Transform Content in PageContent)
        {
            if (IsEditableCell)
            {
                IsEditableCell = false;
                continue;
            }

            List<PartyBallDetail> DetailList = Content.GetComponentsInChildren<PartyBallDetail>().ToList();
            List<CommonBallThumb> ThumbList = Content.GetComponentsInChildren<CommonBallThumb>().ToList();
            // Details and thumbs are paired by position, so each page needs as many thumbs as
            // details.
            foreach (int i in Enumerable.Range(0, DetailList.Count))
            {
                PlayerBallEntity Entity = SVC.Party.GetPlayerBallEntityFromParty(PartyIndex, i);
                DetailList[i].Init(Entity);
                ThumbList[i].Init(Entity);
                ThumbList[i].SetActiveCellImage(false);
                ThumbList[i].SetSimpleThumb(true);

                // ボールの並び替え
                void SortEndEvent()
                {
                    // When a drag ends, the balls are ordered by their current editable index and
                    // their ids are written to slots 0..n-1. For example, if indexes 2, 0, 1 hold
                    // ids A, B, C, the slots become B, C, A.
                    List<int> EntityList = DetailList.OrderBy(detail => detail.EditableContent.Index).Select(detail => detail.Entity.Id).ToList();
                    for (int j = 0; j < EntityList.Count; j++)
                    {
                        SVC.Party.ChangeParty(j, EntityList[j], true);
                    }
                }

                DetailList[i].EditableContent.SortEndEvent = SortEndEvent;
            }

            PartyIndex++;
        }

        // Total HP is refreshed once, after every page has been filled.
        SumHp.UpdateHpText();
    }
}
