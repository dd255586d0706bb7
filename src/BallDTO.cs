/*
 * Copies a player ball's stats, plus the name and thumbnail from its master ball entity, into
 * values for display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BallDTO : BaseDTO {
    public BallDTO(PlayerBallEntity Entity) {
        BallEntity BallMasterEntity = Entity.GetBallEntity();

        Id = Entity.BallId;
        Name = BallMasterEntity.Name;
        ThumbnailImage = BallMasterEntity.ThumbnailImage;
        Level = Entity.Level;
        SkillLevel = Entity.SkillLevel;
        // Only Hp is reactive and settable; MaxHp keeps the entity's Hp as it was read when this
        // DTO was built.
        Hp = new UniRx.ReactiveProperty<int>(Entity.Hp);
        MaxHp = Entity.Hp;
        Attack = Entity.Attack;
        Speed = Entity.Speed;
        Weight = Entity.Weight;
    }

    public int Id {
        get;
    }

    public string Name {
        get;
    }

    public string ThumbnailImage {
        get;
    }

    public int Level {
        get;
    }

    public int SkillLevel {
        get;
    }

    public UniRx.ReactiveProperty<int> Hp {
        get;
        set;
    }

    public int MaxHp {
        get;
    }

    public int Attack {
        get;
    }

    public int Speed {
        get;
    }

    public int Weight {
        get;
    }
}
