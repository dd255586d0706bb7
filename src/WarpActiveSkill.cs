/*
 * Moves this ball from the warp gimmick it touched to a random other gimmick with the same
 * GimmickId. Execute holds the turn open by raising TurnNoFinishCount, stops the ball, pulls it
 * onto the gimmick and plays the warp animation. The callbacks teleport the ball, play the exit
 * animation, restore the old velocity and release the count.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary
/// ワーププログラム
/// </summary>
public class WarpActiveSkill : ActiveSkill
{
    [SerializeField]
    Animation Anim;
    BlockModel blockModel;
    public override void Init(SkillEffectEntity Entity)
    {
        base.Init(Entity);
        blockModel = GameObject.Find("Block").GetComponent<BlockModel>();
    }
    /// <summary
    /// ペアにいるギミックまで移動
    /// </summary>
    /// <param name="Target">ギミック</param>
    public override void Execute(GameObject Target = null)
    {
        var ball = GetComponent<BallPresenter>();

        if (ball == null)
        {
            return;
        }

        // Target must be non-null despite its null default, because both the search and the
        // pull-in tween read its transform.
        var warpGimmickList = SearchPairGimmick(Target);


        blockModel.TurnNoFinishCount += 1;
        var prevVelocity = ball.BallRigidbody.Rigidbody.velocity;
        ball.BallRigidbody.Rigidbody.velocity = Vector2.zero;
        ball.transform.transform.DOMove(Target.transform.position, 0.2f);

        var view = GetComponent<BallView>();
        view.Play("warp", () =>
        {
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count
            // − 1 can be picked.
            var index = Random.Range(0, warpGimmickList.Count);
            gameObject.transform.position = warpGimmickList[index].position;
            view.Play("BallWarpOut", () =>
            {
                ball.BallRigidbody.Rigidbody.velocity = prevVelocity;
                blockModel.TurnNoFinishCount -= 1;
                view.PlayIdle();
            });
        });

        // SE再生処理追加
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeWarp);
    }

    public List<Transform> SearchPairGimmick(GameObject Target)
    {
        List<Transform> gimmickList = new List<Transform>();

        var gimmicks = blockModel.Gimmicks;
        foreach (Transform child in gimmicks.transform)
        {
            var warpBase = child.Find("Wrapper");
            var presenter = warpBase.GetComponent<GimmickPresenter>();
            if (presenter.GimmickEntity.GimmickId != Entity.FloatParam)
            {
                continue;
            }

            gimmickList.Add(warpBase);
        }

        // Removal matches only when Target is a gimmick's Wrapper, because the list holds Wrapper
        // transforms.
        gimmickList.Remove(Target.transform);

        return gimmickList;
    }
}
