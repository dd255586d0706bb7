/*
 * Fills the quest area selection list. Init marks the tab as Quest, runs the base setup and
 * rebuilds the list whenever the quest service reports a day change. GenerateCell instantiates one
 * prefab per entry and appends the entries in a fixed order. Current mini events come first, then
 * today's unlocked quest areas from highest AreaId down, then coming-soon events.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UniRx;

public class QuestAreaScrollView : AbstractAreaScrollRect
{
    public override void Init( AreaTabToggle TabToggle )
    {
        ChargeType = AreaTabToggle.TabType.Quest;

        base.Init( TabToggle );

        // AddTo(this) ties the subscription to this component's lifetime, so it is disposed when
        // its GameObject is destroyed.
        SVC.Quest.OnChangeDay.Subscribe( _ =>
            {
                ReLoad();
            } ).AddTo( this );
    }

    protected override void GenerateCell()
    {
        // The stage type resets to Normal on each rebuild; only tapping an event entry switches it
        // to Event.
        SVC.Stage.StageTypeValue = StageType.Normal;
        var EventList = SVC.Event.GetMiniEventList();
        var PrepareEventList = SVC.EventPrepare.GetPrepareEventList();
        var TodayQuestAreaList = SVC.Quest.GetTodayQuestAreas()
            .OrderByDescending( area => area.AreaId )
            .Where( area => SVC.Stage.GetPlayerAreaFromArea( area ).State != StageState.Lock )
            .ToList();

        EventList.ForEach( EventEntity =>
        {
            GameObject EventTouchAreaObj = GameObject.Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/01_Quest/SelectArea/AreaContent_Event" ) );
            CellEvent EventTouchArea = EventTouchAreaObj.GetComponentInChildren<CellEvent>();
            EventTouchArea.Init( EventEntity );

            // Tapping an event entry selects it as an Event stage of that area and opens stage
            // selection; normal area entries get no tap handler here.
            EventTouchArea.OnTapBtn = () =>
            {
                SVC.Stage.StageTypeValue = StageType.Event;
                SVC.Block.AreaId = EventEntity.AreaId;
                SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene( GRSceneManager.MainScene.SelectStage );
            };

            AddChild( EventTouchAreaObj );
        } );

        TodayQuestAreaList.ForEach( area =>
        {
            GameObject TouchAreaObj = GameObject.Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/01_Quest/SelectArea/AreaContent" ) );
            CellArea TouchArea = TouchAreaObj.GetComponentInChildren<CellArea>();
            TouchArea.Init( area );

            AddChild( TouchAreaObj );
        } );

        PrepareEventList.ForEach( EventPrepareEntity =>
        {
            GameObject EventTouchAreaObj = GameObject.Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/01_Quest/SelectArea/AreaContent_Event_ComingSoon" ) );
            CellEventPrepare EventTouchArea = EventTouchAreaObj.GetComponentInChildren<CellEventPrepare>();
            EventTouchArea.Init( EventPrepareEntity );

            AddChild( EventTouchAreaObj );
        } );
    }
}
