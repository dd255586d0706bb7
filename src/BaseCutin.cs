/*
 * Cut-in popup that removes itself. Awake sets the shared cut-in show and hide state names before
 * base.Awake, then starts a coroutine. The coroutine skips a frame, waits on the Animator, invokes
 * AutoDestroyEvent and destroys the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseCutin : BasePopup
{
    public Action AutoDestroyEvent { get; set; }

    protected override void Awake()
    {
        ShowStateName = "CommonCutinShow";
        HideStateName = "CommonCutinHide";

        base.Awake();

        AutoDestoroy();
    }

    protected void AutoDestoroy()
    {
        StartCoroutine(AutoDestoryoCoroutine());
    }

    IEnumerator AutoDestoryoCoroutine()
    {
        yield return null;
        yield return new WaitForAnimation(Animator);
        GRUtil.SafeCall(AutoDestroyEvent);
        Destroy(gameObject);
    }
}
