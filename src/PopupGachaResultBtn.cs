/*
 * Sets up the share button shown under gacha results. Show passes ShareButton three callbacks: the
 * first and third restore this object's scale, and the second sets it to zero and starts
 * SVC.Share.LoadScreenshot on this component. It then plays "GachaBtn" and activates the object.
 */
using UnityEngine;

public class PopupGachaResultBtn : BaseAnimator
{
    [SerializeField]
    private ShareButton ShareButton;

    public void Show()
    {
        // シェアボタン
        this.ShareButton.Init(
            () =>
            {
                gameObject.transform.localScale = Vector3.one;
            },
            () =>
            {
                gameObject.transform.localScale = Vector3.zero;
                this.StartCoroutine(SVC.Share.LoadScreenshot());
            }, () =>
            {
                gameObject.transform.localScale = Vector3.one;
            });

        this.Play("GachaBtn");

        gameObject.SetActive(true);
    }
}
