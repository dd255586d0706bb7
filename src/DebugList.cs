/*
 * Builds a scrollable debug list at runtime. AddItem and AddEditableItem instantiate row prefabs
 * into the scroll view's content and wrap each caller callback so a tap sound plays before it
 * runs. Each returns the row's Text so the caller can relabel it later. Start wires the close
 * button to play the same sound and then destroy this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class DebugList : MonoBehaviour
{
    #region (make via Inspector) 
    [SerializeField] private ScrollRect ScrollView;
    [SerializeField] private Button BtnClose;
    #endregion

    private void Start()
    {
        /* 閉じるボタンを押したら、この画面を消す */
        BtnClose.OnClickAsObservable().Subscribe(_ =>
        {
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);
            Object.Destroy(this.gameObject);
        });
    }

    /// <summary>
    /// 対象の参照を利用するので、このUIが保持しているオブジェクトは破棄しないように
    /// </summary>
    public Text AddItem(string Title, System.Action OnTapList)
    {
        // 複製。対象は保持しておく
        DebugListItem Item = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugListItem"), ScrollView.content).GetComponent<DebugListItem>();
        // On each tap the wrapper plays the sound first and then runs the caller's action through
        // GRUtil.SafeCall.
        Item.Init(Title, () => {
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);
            GRUtil.SafeCall(OnTapList);
        });
        return Item.Title;
    }
    /// <summary>
    /// 対象の参照を利用するので、このUIが保持しているオブジェクトは破棄しないように
    /// </summary>
    public Text AddEditableItem(string Title, System.Action<Text> OnTapPlus, System.Action<Text> OnTapMinus)
    {
        // 複製。対象は保持しておく
        DebugListEditableItem Item = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/DebugListEditableItem"), ScrollView.content).GetComponent<DebugListEditableItem>();
        // Plus and minus get separate wrappers, and each receives the row's Title Text from the
        // item so the caller can rewrite the shown value in place.
        Item.Init(Title, (Text titleObj) => {
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);
            GRUtil.SafeCall(OnTapPlus, titleObj);
        }, (Text titleObj) => {
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);
            GRUtil.SafeCall(OnTapMinus, titleObj);
        });
        return Item.Title;
    }
}
