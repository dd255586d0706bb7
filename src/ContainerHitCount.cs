/*
 * Hit-count and total-damage display driven by OnCountChanged.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 連続ヒットと、継続ダメージの表示用
/// </summary>
public class ContainerHitCount : MonoBehaviour
{
    [SerializeField] private Animator HitAnimator;
    [SerializeField] private Animator DamageAnimator;
    [SerializeField] private TextMeshProUGUI Text_Damage;
    [SerializeField] private TextMeshProUGUI All_Damage;

    /// <summary>
    /// ヒット数、ダメージが変更されたときに呼ばれるやつ
    /// 0 を渡すと消える
    /// それ以外のときは表示
    /// </summary>
    /// <param name="HitCount"></param>
    public void OnCountChanged(int HitCount , int Damage)
    {
        if(HitCount == 0)
        {
            HitAnimator.Play("HitCount_FadeOut");
            DamageAnimator.Play("DamageCount_FadeOut");
            return;
        }

        // Layer -1 and normalized time 0 restart the fade-in from the start on every update, so
        // each new hit replays it. The zero case fades out and leaves the texts untouched.
        HitAnimator.Play("HitCount_FadeIn" , -1 , 0);
        DamageAnimator.Play("DamageCount_FadeIn" , -1 , 0);
        // Text_Damage shows the hit count; All_Damage shows the damage.
        Text_Damage.text = HitCount.ToString();
        All_Damage.text = Damage.ToString();
    }
}
