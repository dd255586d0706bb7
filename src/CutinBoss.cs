/*
 * Boss entrance cut-in. It plays its sound on Awake and runs its Animator on unscaled time, so the
 * cut-in still plays while the time scale is paused or slowed. Init swaps in the boss image for
 * the given id.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボスの登場カットインが見たくて、専用のを作ったやつ
/// </summary>
public class CutinBoss : BaseCutin
{
    protected override void Awake()
    {
        base.Awake();
		SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeCutinBoss);
		Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    public void Init(string SpineId)
    {
        var image = transform.Find("Wrapper/BossImageWrapper/Wrapper/BossImage").GetComponent<Image>();
        var thumbImage = GRResourceCommon.LoadSprite(ResourcesData.BossPath + "T_CutinBoss" + SpineId);
        image.sprite = Instantiate(thumbImage);
    }
}
