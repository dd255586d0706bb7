using System;
using System.Linq;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

/// <summary>
/// ステージ選択：ステージ一覧セル
/// </summary>
public class CellBattleStage : CellStage
{
	[SerializeField] GameObject ItemPoint;
	[SerializeField] TMPro.TextMeshProUGUI Sutamina;
	[SerializeField] Image IconTime;
	[SerializeField] Image IconTerrain;
	[SerializeField] Button Reward;
	private IDisposable ButtonDisposer;

	public CommonThumb Thumb { get; set; }

	public override void Init(StageEntity Entity)
	{
		base.Init(Entity);
		Sutamina.text = Entity.Stamina.ToString();

		var time = SVC.Entity.GetTimeZoneEntity(Entity.TimeOfDayKey);
		IconTime.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.IconPath + time.Icon));
		var terrain = SVC.Entity.GetTerrainEntity(Entity.TerrainKey);
		IconTerrain.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.IconPath + terrain.Icon));


		var reward = SVC.Reward.GetFirstReward(Entity);
		// An existing thumb is replaced when a recycled cell is initialized again, so it shows this
		// stage's reward, and the new one is placed under ItemPoint with its transform reset.
		if (Thumb == null)
		{
			Thumb = CommonThumb.CreatePrefab(reward, ItemPoint.transform);
		}
		else
		{
			Destroy(Thumb.gameObject);
			Thumb = CommonThumb.CreatePrefab(reward, ItemPoint.transform);
			Thumb.transform.SetParent(ItemPoint.transform);
			Thumb.transform.localPosition = Vector3.zero;
			Thumb.transform.localScale = Vector3.one;
		}

		// This lookup can return null, so the State read below checks for a matching player stage
		// record.
		var playerStageCache = GD.M.PlayerStageList.Where(entity => entity.PlayerStageId == Entity.StageId).FirstOrDefault();

		// Reset first; the cleared state is set below only for a cleared stage.
		Thumb.SetAlready(false);
		Thumb.SetButtonInteractable(true);

        if (playerStageCache != null && playerStageCache.State == StageState.Clear)
        {
            Thumb.SetAlready(true);
            Thumb.SetButtonInteractable(false);
        }

		// Drops the previous listener, so one click on a reused cell never opens more than one
		// popup.
		if (ButtonDisposer != null)
		{
			ButtonDisposer.Dispose();
			ButtonDisposer = null;
		}

        ButtonDisposer = Reward.OnClickAsObservable().Subscribe(_ =>
        {
            var popup = GameObject.Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.QuestReward)));
            popup.GetComponent<PopupQuestReward>().Init(Entity);
        });
    }

	//-------------------------------------------
}
