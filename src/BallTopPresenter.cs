/*
 * Shows PowerSuccessIcon only when SVC.Enhance.GetGreatSuccessPercent() returns exactly 100.
 */
using UniRx;
using UnityEngine;

public class BallTopPresenter : BaseScenePresenter
{
    [SerializeField]
    private GameObject PowerSuccessIcon;

    protected override void Start()
    {
        base.Start();

        // パワー100での単発成功判定
        PowerSuccessIcon.SetActive(SVC.Enhance.GetGreatSuccessPercent() == 100);
    }
}
