/*
 * Shows the policy screen. The footer banner is hidden, and the button opens the URL held under
 * the term_url word. LuckyBeast stays hidden from Awake until one frame after Start; then its
 * entrance plays, followed by LuckyBeast_Idol and the text pop.
 */
using System;
using UnityEngine;
using UniRx;
public class PolicyPresenter : BaseScenePresenter
{
	[SerializeField]
	private CommonButton BtnPolicy;
  [SerializeField]
  private BaseAnimator TextPop;
  [SerializeField]
  private BaseAnimator LuckyBeast;

  private void Awake()
  {
    this.LuckyBeast.gameObject.SetActive(false);
  }

  protected override void Start()
	{
		base.Start();

	  GM.I.FooterAdmobBaner.HideBanner();

		BtnPolicy.Event = () =>
    {
      Application.OpenURL(GM.I.GetWord("term_url"));
    };
    Observable.TimerFrame(1)
      .Subscribe(_ =>
      {
        LuckyBeast.gameObject.SetActive(true);
        LuckyBeast.Play("LuckyBeast_In", () =>
        {
          LuckyBeast.Play("LuckyBeast_Idol");
          TextPop.Play("Text_in");
        });
      });
	}
}
