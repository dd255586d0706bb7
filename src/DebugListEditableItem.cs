/*
 * A debug row with a label and plus and minus buttons: Init sets the label and makes each button
 * pass the same Title Text to its own callback, so the caller can rewrite the value shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 値の加算と減算を行えるアイテム
/// </summary>
public class DebugListEditableItem : MonoBehaviour
{
    #region (make via Inspector) 
    public Text Title;
    [SerializeField] private Button Plus;
    [SerializeField] private Button Minus;
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(string TitleStr, System.Action<Text> OnTapPlus, System.Action<Text> OnTapMinus)
    {
        Title.text = TitleStr;
        Plus.OnClickAsObservable().Subscribe(_ => {
            GRUtil.SafeCall(OnTapPlus, Title);
        });
        Minus.OnClickAsObservable().Subscribe(_ => {
            GRUtil.SafeCall(OnTapMinus, Title);
        });
    }
}
