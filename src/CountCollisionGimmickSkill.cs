/*
 * Gimmick that counts down hits from allied balls, starting at the entity's IntParam. Each hit
 * lowers the count and plays a quake animation matched to what remains. It also calls CountExecute
 * on the sibling AbstractCountDeadable and vibrates the device. At zero, the break animation
 * destroys the parent once it finishes, and NoDestroyDead runs the death effect without destroying
 * the parent itself.
 */
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

public class CountCollisionGimmickSkill : BaseSkillHit
{
    BaseAnimator _Animator;
    public BaseAnimator Animator
    {
        get
        {
            if (_Animator != null)
            {
                return _Animator;
            }

            return _Animator = GetComponent<BaseAnimator>();
        }
    }

    int MaxCount;
    int Count;

    public void Init(GimmickEffectEntity Entity)
    {
        MaxCount = Entity.IntParam;
        Count = Entity.IntParam;
    }

    public override void Execute(GameObject Target = null)
    {
        var ally = Target.GetComponent<AllyPresenter>();
        if (ally == null)
        {
            return;
        }

        // Hits after the count is used up are ignored.
        if (Count <= 0)
        {
            return;
        }

        Count--;

        PlayCountAnim("break", "quake_last", "quake_middle", "quake_normal");

        var countable = GetComponent<AbstractCountDeadable>();
        countable.CountExecute();

        SingletonMonoBehaviour<GRVibrateManager>.Instance.Vibrate(VibrateType.Selection);

        // 壊れるギミックか
        if (Count == 0)
        {
            countable.NoDestroyDead();
        }
    }

    public void PlayCountAnim(string BreakAnim, string LastAnim, string MiddleAnim, string NormlAnim)
    {
        // Checked in the order break, last, middle. With MaxCount 3, counts 2, 1 and 0 play
        // middle, last and break. With MaxCount 2, count 1 matches both middle and last, and last
        // wins.
        var isCountMiddle = (Count == MaxCount - 1);
        var isCountLast = (Count == 1);
        var isCountBreak = (Count == 0);

        if (isCountBreak)
        {
            Animator.Play(BreakAnim, () =>
            {
                Destroy(transform.parent.gameObject);
            });
        }
        else if (isCountLast)
        {
            Animator.Play(LastAnim);
        }
        else if (isCountMiddle)
        {
            Animator.Play(MiddleAnim);
        }
        else
        {
            Animator.Play(NormlAnim);
        }
    }
}
