/*
 * Shows the departure screen for the selected stage and starts the quest. Start fills in the
 * stamina cost, the terrain and time-of-day icons and the area background. Bind keeps the Go
 * button disabled while the scene postprocessor is executing. A tap with too little stamina opens
 * the stamina popup. Otherwise the tap checks server data first and, unless a reboot is needed,
 * deducts stamina, loads the stage, clears its new badges, saves, logs, and changes to the Block
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class QuestDeparturePresenter : MonoBehaviour
{
    [SerializeField]
    CommonButton GoButton;

    [SerializeField]
    Text ApText;

    [SerializeField]
    Image TerrainIcon;

    [SerializeField]
    Image TimeIcon;

    [SerializeField]
    Image Background;


    void Start()
    {
        var stage = SVC.Stage.GetStage(SVC.Block.StageId);
        var area = SVC.Stage.GetAreaInfo(stage.AreaId);
        var terrain = SVC.Entity.GetTerrainEntity(stage.TerrainKey);
        var timeZone = SVC.Entity.GetTimeZoneEntity(stage.TimeOfDayKey);

        ApText.text = stage.Stamina.ToString();
        TerrainIcon.sprite = Object.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.IconPath + terrain.Icon));
        TimeIcon.sprite = Object.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.IconPath + timeZone.Icon));
        Background.sprite = Object.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BackgroundPath + area.BgImage));

        Bind();
    }

    void Bind()
    {
        // Polled every frame; DistinctUntilChanged means SetEnabled runs only when IsExecuting
        // changes. AddTo ends the subscription with this component.
        Observable.EveryUpdate()
            .Select(_ => SingletonMonoBehaviour<GRSceneManager>.Instance.Postprocessor.IsExecuting)
            .DistinctUntilChanged()
            .Subscribe(isExecuting =>
            {
                GoButton.SetEnabled(!isExecuting);
            })
            .AddTo(this);

        GoButton.Event = () =>
        {
            // スタミナチェック
            var stage = SVC.Stage.GetStage(SVC.Block.StageId);
            // Example: holding 8 stamina for a stage costing 10 opens the stamina popup and leaves
            // the quest unstarted.
            if (GD.M.PlayerEntity.Value.Stamina < stage.Stamina)
            {
                // プレイヤーが所持するスタミナ回復アイテムをチェックし、ポップアップを表示する。
                GameObject.Instantiate(GRResourceCommon.LoadPrefab(Popup.TakeStamina.ObtainPath()));
                return;
            }

            StartCoroutine(SingletonMonoBehaviour<GRSceneManager>.Instance.Postprocessor.CheckServerData(true, shouldReboot => {
                if (shouldReboot)
                {
                    return;
                }

                // This checks the maximum before the deduction below, so LastTakeStaminaAt is
                // recorded only when the player set off at full stamina.
                if (SVC.CStatus.IsMaxStamina())
                {
                    GD.M.PlayerEntity.Value.LastTakeStaminaAt = GRTimeUtil.GetNow();
                }
                GD.M.PlayerEntity.Value.Stamina -= stage.Stamina;
                SVC.Block.LoadStageEntity(stage);
                SVC.Stage.DeleteNewBadgeForArea(stage.AreaId);
                SVC.Stage.DeleteNewBadgeForStage(stage.StageId);
                
                // Saving comes after the deduction and badge removal, so the saved player data
                // includes them.
                GD.M.SavePlayerEntity();
                // The party logged is the one at the current PartyIndex.
                SVC.Ana.SendSelectPartyLogEvent(GD.M.PlayerPartyList[SVC.Party.PartyIndex].GetBallIdArray());
                
                SVC.Server.RequestQuestStartActionLog(stage.AreaId, stage.StageId);
                
                SVC.Ana.IncreaseAnalyticsCount(AnalyticsService.CountType.QuestDeparture, 1);
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceEnterBattle);
                
                GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Block);

            }));
        };
    }
}
