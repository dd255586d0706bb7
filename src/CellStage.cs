/*
 * A stage list button that shows the stage name and summary and lights one state icon from the
 * player's progress. Its background comes from the story image for Scenario stages and from a
 * default ball sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CellStage : CommonButton
{
	[SerializeField] private Image IconNow, IconClear, IconLock, Background;
	[SerializeField] private TextMeshProUGUI Title, Summary;

	public StageEntity Entity { get; private set; }

	public virtual void Init(StageEntity Entity)
	{
		this.Entity = Entity;
		Title.text = Entity.Name;
		Summary.text = Entity.Summary;
		// All icons are hidden first so a reused cell never shows two states. A state other than
		// New, Clear or Lock leaves every icon hidden.
		InitCellView();
		StageState state = SVC.Stage.GetPlayerStageFromStage(Entity).State;
		switch (state)
		{
			case StageState.New:
				IconNow.gameObject.SetActive(true);
				break;
			case StageState.Clear:
				IconClear.gameObject.SetActive(true);
				break;
			case StageState.Lock:
				IconLock.gameObject.SetActive(true);
				break;
		}

		bool isScenario = (Entity.Type == "Scenario");
		string bgPath = isScenario ? ResourcesData.CharPath + SVC.Entity.GetStoryEntity(Entity.ScenarioKey).ImagePath : "Textures/parts/ball_40";
		Sprite bgSprite = GRResourceCommon.LoadSprite(bgPath);
		// If the sprite fails to load, the background keeps its previous sprite.
		if (bgSprite)
		{
			Background.sprite = bgSprite;
		}
	}

	private void InitCellView()
	{
		IconNow.gameObject.SetActive(false);
		IconClear.gameObject.SetActive(false);
		IconLock.gameObject.SetActive(false);
	}
}
