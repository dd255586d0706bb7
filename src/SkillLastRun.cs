/*
 * Stops the object's IMovable at Start and starts it moving when the enemy count reaches exactly
 * one.
 */
using UnityEngine;
using System.Linq;

using UniRx;
using DG.Tweening;

public class SkillLastRun : MonoBehaviour, ISkill
{
    private void Start()
    {
        Execute(null);
    }

    public void Execute(GameObject Target = null)
    {
        // 停止しておき、敵が１体になったら動き出す
        GetComponent<IMovable>().Stop();
        // MoveStart fires every time the count becomes 1, not only the first time.
        SVC.Block.EnemyCount
            .Where(count => count == 1)
            .Subscribe(_ => GetComponent<IMovable>().MoveStart())
            .AddTo(this);
    }
}
