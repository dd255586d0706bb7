/*
 * Battle background. Awake fills every background image with the current stage's image.
 * OnGrayBackground toggles the gray overlay between the two sides and the highlight line for the
 * acting side.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBackground : MonoBehaviour
{
    [SerializeField]
    private List<Image> Backgrounds;
    [SerializeField]
    private Animator GrayAnimator;
    [SerializeField]
    private Animator SkillGrayAnimator;
    [SerializeField]
    private Animator LineAllyAnimator;
    [SerializeField]
    private Animator LineEnemyAnimator;

    private void Awake()
    {
        // The stage comes from the current block's StageId, so that id must be set before this
        // object wakes.
        var sprId = SVC.Stage.GetStage(SVC.Block.StageId).StageImage;
        foreach (var background in Backgrounds)
        {
            background.sprite = GRResourceCommon.LoadSprite("Textures/bg_battle/" + sprId);
        }
    }

    /// <summary>
    /// 味方と敵の間にモザイクをかけて、モザイクの部分を切り抜きているだけ。
    /// </summary>
    /// <param name="IsEnable">true . 敵と味方の間にモザイク、 false .モザイク解除</param>
    public void OnGrayBackground(bool IsEnable, bool IsAlly, bool IsUseSkill)
    {
        // Skills use their own gray animator.
        Animator animator = IsUseSkill ? SkillGrayAnimator : GrayAnimator;
        string aniName = IsEnable ? "Bg_GrayAnimation" : "Bg_Gray_OutAnimation";
        string lineName = IsEnable ? "LineAlly" : "LineAlly_Out";
        // The overlay is activated before Play below, since the animator has to be active to play.
        animator.gameObject.SetActive(IsEnable);
        // Exactly one line object is active: the ally line when IsAlly is true, the enemy line
        // otherwise. Both lines use the same LineAlly state names, so each line animator needs
        // states with those names.
        LineAllyAnimator.gameObject.SetActive(IsAlly);
        LineEnemyAnimator.gameObject.SetActive(!IsAlly);
        if (IsEnable)
        {
            animator.Play(aniName);
        }
        if (IsAlly)
        {
            LineAllyAnimator.Play(lineName);
        }
        else
        {
            LineEnemyAnimator.Play(lineName);
        }
    }
}
