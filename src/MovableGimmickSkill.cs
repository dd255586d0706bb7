/*
 * Gimmick that a DOTween tween, started from Init, moves back and forth without end.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 動作が往復する移動できるギミック
/// </summary>
public class MovableGimmickSkill : MonoBehaviour, ISkill
{
    public enum MoveDirection { Horizontal, Virtical }

    Vector3 StartingPoint;//開始地点
    Vector3 EndingPoint;//終了地点

    public void Init(GimmickEffectEntity Entity, MoveDirection direction)
    {
        //ついたら戻ってくる
        StartingPoint = transform.position;

        switch (direction)
        {
            case MoveDirection.Horizontal:
                // The tween is relative, so EndingPoint is an offset along one axis; for example
                // IntParam 3 on the horizontal axis moves three units along local x and back.
                EndingPoint = new Vector3(Entity.IntParam, 0);
                break;
            case MoveDirection.Virtical:
                EndingPoint = new Vector3(0, Entity.IntParam);
                break;
        }

        Execute();
    }

    #region ISkill

    public void Execute(GameObject Target = null)
    {
        // A loop count of -1 repeats forever, and Yoyo reverses each cycle; each leg takes the
        // configured interval in seconds.
        gameObject.transform
            .DOLocalMove(EndingPoint, GM.I.GetParam("movable_gimmick_interval"))
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear)
            .SetRelative();
    }

    #endregion
}
