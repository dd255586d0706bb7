/*
 * A tappable debug row: Init writes the label and subscribes the Button on this GameObject, which
 * RequireComponent guarantees, to run the given action.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[RequireComponent(typeof(Button))]
public class DebugListItem : MonoBehaviour
{
    #region (make via Inspector) 
    public Text Title;
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(string TitleStr, System.Action OnTapList)
    {
        Title.text = TitleStr;
        GetComponent<Button>().OnClickAsObservable().Subscribe(_ => {
            GRUtil.SafeCall(OnTapList);
        });
    }
}
