/*
 * Decides which balls and enemies a skill effect reaches, and builds skill-related lists. Targets
 * are narrowed first by side, comparing the caster's IsAlly with the skill's Target. They are then
 * narrowed by the Range string, which is either a comma list of animal keys or a SkillRange name.
 * GetSkillTargets and IsSkillTarget share IsTargetRange for that second check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillService
{
	public bool IsSkillTarget(SkillEffectEntity Entity, BallPresenter SelfBall, BallPresenter TargetBall)
	{
		bool IsSelfBallAlly = SelfBall.Health.IsAlly;
		bool IsTargetBallAlly = TargetBall.Health.IsAlly;

		// Inside rejects a target on the other side, and Outside rejects one on the same side; All
		// passes both checks.
		if (Entity.Target == SkillTarget.Inside && IsSelfBallAlly != IsTargetBallAlly)
			return false;

		if (Entity.Target == SkillTarget.Outside && IsSelfBallAlly == IsTargetBallAlly)
			return false;

		return IsTargetRange(Entity, SelfBall, TargetBall);
	}

	public List<Transform> GetSkillTargets(SkillEffectEntity Entity, BallPresenter SelfBall)
	{
		List<Transform> TransformList = new List<Transform>();

		List<Transform> BallTransforms = new List<Transform>();

		//自分の所属を取得
		bool IsSelfBallAlly = SelfBall.Health.IsAlly;

		var Balls = GameObject.Find("Block").GetComponent<BlockModel>().Balls;
		var Enemies = GameObject.Find("Block").GetComponent<BlockModel>().Enemies;

		// Candidates are the children of the Balls and Enemies objects under the scene's Block
		// object. An ally caster with Inside, or an enemy caster with Outside, gets the Balls
		// children. Every other non-All case gets the Enemies children, for example an enemy
		// caster with Inside.
		if (Entity.Target == SkillTarget.All)
		{
			//全体対象
			foreach (Transform t in Balls.transform)
			{
				BallTransforms.Add(t);
			}

			foreach (Transform t in Enemies.transform)
			{
				BallTransforms.Add(t);
			}
		}
		else if(Entity.Target == SkillTarget.Inside && IsSelfBallAlly == true
			|| Entity.Target == SkillTarget.Outside && IsSelfBallAlly == false)
		{
			//ボールのみ対象
			foreach (Transform t in Balls.transform)
			{
				BallTransforms.Add(t);
			}
		}
		else
		{
			//エネミーのみ対象
			foreach (Transform t in Enemies.transform)
			{
				BallTransforms.Add(t);
			}
		}

		//特殊指定チェック(自分のみ or 隣接味方のみ)
		if (GRUtil.IsContainEnum<SkillRange>(Entity.Range))
		{
			//特殊指定
			SkillRange SkillRangeType = (SkillRange)Enum.Parse(typeof(SkillRange), Entity.Range);
			if (SkillRangeType == SkillRange.Self)
			{
				//自分
				if (BallTransforms.Contains(SelfBall.transform)) //ボール一覧に含まれていれば
				{
					// Self yields the caster only when its transform is among the pooled children;
					// otherwise the returned list is empty.
					TransformList.Add(SelfBall.transform);
				}

				return TransformList;
			}
			else if(SkillRangeType == SkillRange.Neighbor)
			{
				//隣接ボール
				//一番近いもののみ抽出
				Transform NearBall = GRUtil.GetNearObject(BallTransforms, SelfBall.transform);
				TransformList.Add(NearBall);

				return TransformList;
			}
			else if(SkillRangeType == SkillRange.Boss)
			{
				//ボス
				BossPresenter boss = Enemies.GetComponentInChildren<BossPresenter>();
				if (boss == null)
				{
					//ボスがいない
					return TransformList;
				}

				TransformList.Add(boss.transform);
				return TransformList;
			}
		}

		// This loop is reached for animal-key ranges, for SkillRange values other than Self,
		// Neighbor and Boss, and for any other Range; each candidate goes through IsTargetRange.
		foreach (var obj in BallTransforms)
		{
			//範囲内かチェック
			if (IsTargetRange(Entity, SelfBall, obj.GetComponent<BallPresenter>()))
			{
				TransformList.Add(obj);
			}
		}

		return TransformList;
	}

	private bool IsTargetRange(SkillEffectEntity Entity, BallPresenter SelfBall, BallPresenter TargetBall)
	{
		// Rangeがアニマルキーだった場合
		if (IsAnimalKeysFromRange(Entity))
		{
			//指定したアニマルキーに対象が含まれるかチェックする
			string[] AnimalKeys = GRUtil.CommaToArrayStr(Entity.Range);

			var Key = TargetBall.BallEntity.GetCharaEntity().AnimalKey;
			bool IsContainKeys = GRUtil.IsContainStr(Key, AnimalKeys);
            if (!IsContainKeys)
            {
                return false;
            }

		}
		else if (GRUtil.IsContainEnum<SkillRange>(Entity.Range))
		{
			//特殊指定
			SkillRange SkillRangeType = (SkillRange)Enum.Parse(typeof(SkillRange), Entity.Range);
			// This checks SelfBall, not TargetBall, so for Self the result depends only on whether
			// the caster is being operated.
			if (SkillRangeType == SkillRange.Self)
			{
				//自分
				if(SelfBall.Health.IsOperation == false)
				{
					//操作中でなかったらダメ
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Rangeがアニマルキーだったらtrue
	/// </summary>
	private bool IsAnimalKeysFromRange(SkillEffectEntity Entity)
	{
		//ギミックを削除するスキルの場合は処理を抜ける
		if (Entity.Type == SkillType.DeleteGimmick)
		{
			return false;
		}

		//アニマルキーを取得
		string AnimalKey = GRUtil.CommaToArrayStr(Entity.Range)[0];

		//データがなければ無視する
		if (!SVC.Entity.IsExistAnimalEntity(AnimalKey))
		{
			return false;
		}

		return true;
	}

	public List<string> GetSkillIconList(List<AbstractBallSkill> SkillList)
	{
		//パッシブスキルで有効なスキルのみ
		var PassiveList = SkillList.Where(skill => skill is PassiveSkill).Where(skill => skill.Turn > 0);
		// Keeps passive skills with turns left, drops empty icon names and duplicates, then
		// prefixes the resource path.
		return PassiveList.Select(skill => skill.GetTypeIcon()).Where(icon => (icon != string.Empty)).Distinct().Select(icon => ResourcesData.SkillIconPath + icon).ToList();
	}

	public List<SkillEffectEntity> GetComboSkillList(BallEntity Entity)
	{
		var skillIdList = GRUtil.CommaToArrayStr(Entity.SkillComboId);
		// One entity per id, in the order of SkillComboId and with its repeats.
		return skillIdList.Select(id => SVC.Entity.GetSkillEffectEntity(id)).ToList();
	}

	public List<PassiveSkill> GetAbnormalSkillList(List<PassiveSkill> PassiveList)
	{
		return PassiveList.Where(skill => skill.Entity.Type == SkillType.PassivePoison || skill.Entity.Type == SkillType.PassiveSleep).ToList();
	}
}
