/*
 * Confirms giving up a stage. Start fills the title, description and both button labels, keeps the
 * No button, and binds OK to clear SVC.Block.IsTimeStop, stop sound effects and return to stage
 * select.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGiveup : PopupCommon
{
    protected override void Awake()
    {
        InheritComponent();
        base.Awake();
    }

    protected override void Start()
    {
        string title = GM.I.GetWord("giveupTitle");
        string desc  = GM.I.GetWord("giveupDesc");
        string ok    = GM.I.GetWord("giveupOk");
        string no    = GM.I.GetWord("giveupNo");
        base.Init(title, desc, true);
        OkText.text      = ok;
        NoText.text      = no;
        OkEvent = delegate
        {
            SVC.Block.IsTimeStop = false;
            SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
            SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.SelectStage);
        };
        // Unscaled time lets the popup's animations run regardless of Time.timeScale.
        Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        base.Start();
    }
}
