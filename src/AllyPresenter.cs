/*
 * Sets up a player-controlled ball for one party slot: the ball id is read from the current party,
 * its stats are pushed into the attacker, health, rigidbody, pull and view components, and its
 * combo and active skills are attached. Init must run once per ball, because each call adds new
 * ComboSkill components to SkillList.
 */
using UniRx;
using UnityEngine;

/// <summary>
/// プレイヤーボールに関わるクラス
/// </summary>
[SelectionBase]
public class AllyPresenter : BallPresenter
{
    //パワータイプなどで何に分類されるかの保存に使用
    public PlayerBallEntity PlayerBallEntity;

    /// <summary>
    /// 引っ張り操作用のコンポーネント
    /// </summary>
    public AllyPullable Pullable;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="PartyIndex">配置順のインデックス</param>
    public void Init(int PartyIndex)
    {
        //自分がどのボールか取得
        int myId = GD.M.PlayerPartyList[GD.M.PlayerEntity.Value.PartyIndex][PartyIndex];
        PlayerBallEntity = SVC.Entity.GetPlayerBallEntity(myId);
        BallEntity = PlayerBallEntity.GetBallEntity();
        Attacker.Damage = PlayerBallEntity.Attack;
        Health.IsAlly = true;
        Health.Luck = PlayerBallEntity.Luck;
        BallRigidbody.Init(PlayerBallEntity.Weight);
        Pullable.Speed = BallEntity.Speed;
        View.Init(BallEntity, false);
        View.OnResetActiveSkill();
        BallInit();
        var skillIdList = SVC.Entity.GetSkillList(BallEntity.SkillComboId);
        // One permanent ComboSkill component is added per id; an empty list attaches none.
        foreach(var skillId in skillIdList)
        {
            var skill = gameObject.AddComponent<ComboSkill>();
            skill.Init(skillId);
            skill.IsForever = true;
            SkillList.Add(skill);
        }

        SkillUsable.Init(BallEntity.SkillActiveKey, PlayerBallEntity.SkillLevel, true);
    }
}
