/*
 * Fills a ball's detail panel from a player ball entity with its stats, skill level and title, the
 * active skill's turn count and effect text, and its combo skill text. Strong terrain, time zone
 * and weak terrain icons each go to a blinking icon group. Icons for gimmicks removed by combo or
 * passive skills are spread across several blinking slots. Each BlinkManyImage receives a list of
 * icon resource paths and cycles through them when it holds more than one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CommonBallDetail : MonoBehaviour
{
	[SerializeField] private Text Text_Name;
	[SerializeField] protected Text Text_HP;
	[SerializeField] protected Text Text_ATK;
	[SerializeField] protected Text Text_SPEED;
	[SerializeField] public Text Text_WEIGTH;
	[SerializeField] public Text Text_LUCK;
	[SerializeField] public Text Text_SkillLevel;
	[SerializeField] public Text Text_SkillTitle;
	[SerializeField] private TextMeshProUGUI Text_TurnCount;
	[SerializeField] public TextMeshProUGUI Text_SkillDescription;
	[SerializeField] public TextMeshProUGUI Text_KemoP;
	[SerializeField] public BlinkManyImage Icon_Strong_Terrain;
	[SerializeField] public BlinkManyImage Icon_TimeZone;
	[SerializeField] public BlinkManyImage Icon_Weak_Terrain;
	[SerializeField] public List<BlinkManyImage> DeleteGimmickIconList;
	[SerializeField] private Image Chara;
	[SerializeField] private Image IconType;
	[SerializeField] private BallLevel Level;
	[SerializeField] private RankElement Star;
	[SerializeField] private RankElement Toppa;

	public PlayerBallEntity Entity { get; set; }

	public void Init(PlayerBallEntity Entity)
	{
		this.Entity = Entity;
		BallEntity ball = Entity.GetBallEntity();
		SkillActiveEntity SkillActive = SVC.Entity.GetActiveSkill(ball.SkillActiveKey);
		// The turn count and effect list come from ActiveSkillVO, built with the player's current
		// skill level.
		ActiveSkillVO ActiveSkill = new ActiveSkillVO(SkillActive, Entity.SkillLevel);
		int TurnCount = ActiveSkill.Turn;
		List<SkillEffectEntity> SkillActiveEffect = ActiveSkill.SkillEffectList;
		List<SkillEffectEntity> SkillPassive = SVC.Entity.GetSkillList(ball.SkillPassiveId);
		// Descriptions stored as the literal string "null" are dropped before joining with
		// slashes, so ["Heal","null","Boost"] gives "Heal/Boost".
		string SkillActiveContent =
			string.Join("/",
				SkillActiveEffect.Select(skill => skill.Desc).Where(desc => desc != "null").ToArray()
			);
		List<SkillEffectEntity> SkillCombo = SVC.Entity.GetSkillList(ball.SkillComboId);
		string SkillComboContent =
			string.Join("/",
				SkillCombo.Select(skill => skill.Desc).Where(desc => desc != "null").ToArray()
			);
		// Each comma-separated key on the character entity resolves to its entity's icon file,
		// prefixed with the icon folder.
		List<string> StrongTerrainIconList =
			ball.GetCharaEntity().StrongTerrainKeys.Split(',').Select(key => ResourcesData.IconPath + SVC.Entity.GetTerrainEntity(key).Icon).ToList();
		List<string> TimeZoneIconList = ball.GetCharaEntity().TimeZoneKeys.Split(',')
						.Select(key => ResourcesData.IconPath + SVC.Entity.GetTimeZoneEntity(key).Icon).ToList();
		List<string> WeakTerrainIconList = ball.GetCharaEntity().WeakTerrainKeys.Split(',')
						.Select(key => ResourcesData.IconPath + SVC.Entity.GetTerrainEntity(key).Icon).ToList();

		Text_Name.text = ball.Name;
		Text_HP.text = (Entity.Hp).ToString();
		Text_ATK.text = (Entity.Attack).ToString();
		Text_SPEED.text = (Entity.Speed).ToString();
		Text_WEIGTH.text = (Entity.Weight).ToString();
		Text_LUCK.text = (Entity.Luck).ToString();
		Text_SkillLevel.text = "Lv." + (Entity.SkillLevel).ToString();
		Text_SkillTitle.text = ball.SkillActiveName;
		Text_TurnCount.text = (TurnCount).ToString();
		Text_SkillDescription.text = SkillActiveContent;
		Text_KemoP.text = (SkillComboContent);
		Icon_Strong_Terrain.TextList = StrongTerrainIconList;
		Icon_TimeZone.TextList = TimeZoneIconList;
		Icon_Weak_Terrain.TextList = WeakTerrainIconList;

		//追加の地形変化欄にアイコンを表示
		List<string> deleteGimmickIconList =
			SkillCombo.Union(SkillPassive)
				.Where(skill => skill.Type == SkillType.DeleteGimmick)
				.SelectMany(skill => GRUtil.CommaToArray(skill.Range))
				.Distinct()
				.Select(gimmickId =>
				{
					var gimmickEntity = SVC.Entity.GetGimmickEntity(gimmickId);
					var gimmickEnumEntity = SVC.Entity.GetGimmickEnumEntity(gimmickEntity.GimmickKey);
					return gimmickEnumEntity.Icon;
				})
				.Where(icon => icon != "null")
				.Distinct()
				.ToList()
				;

		// Icons are dealt round-robin, with icon j going to slot j modulo the slot count. With 3
		// slots and 5 icons, slot 0 gets icons 0 and 3, slot 1 gets 1 and 4, and slot 2 gets 2. A
		// slot that gets no icons is hidden.
		var deleteGimmickListCount = DeleteGimmickIconList.Count;
		for (var i = 0; i < deleteGimmickListCount; i++)
		{
			var icons = deleteGimmickIconList.Select((p, j) => new { Content = p, Index = j })
				.Where(icon => icon.Index % deleteGimmickListCount == i)
				.Select(icon => ResourcesData.IconPath + icon.Content)
				.ToList()
				;
			if (icons.Count == 0)
			{
				DeleteGimmickIconList[i].gameObject.SetActive(false);
			}
			else
			{
				DeleteGimmickIconList[i].TextList = icons;
			}
		}

		// The loaded sprites are instantiated as copies rather than assigned directly.
		Chara.sprite = Instantiate(
			GRResourceCommon.LoadSprite("Textures/chara_story/" + ball.StoryImage)
		);

		IconType.sprite =
			Instantiate(GRResourceCommon.LoadSprite(SVC.Ball.GetTypeIcon(ball)));

		Level.Init(Entity, false);
		// Star shows the ball's rarity, and Toppa shows the player ball's Toppa value.
		Star.SetRank(ball.Rare);
		Toppa.SetRank(Entity.Toppa);
	}
}
