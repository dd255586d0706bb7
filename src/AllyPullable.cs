/*
 * Extends the base pull so each launch re-arms the first-hit flag and plays this ball's pull
 * voice.
 */
using UnityEngine;

public class AllyPullable : BallPullable
{
    public override void Pull(Vector2 Degree, float Scale)
    {
        base.Pull(Degree, Scale);
        var presenter = GetComponent<BallPresenter>();
        presenter.Attacker.IsFirstAttack = true;
        presenter.Model.PlayVoice(presenter.BallEntity.PullVoice);
    }
}
