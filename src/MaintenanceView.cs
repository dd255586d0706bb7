/*
 * Sets up the maintenance screen in Awake. One button opens an external URL and the other retries
 * the server check. The view builds its own overlay canvas and moves itself under it.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MaintenanceView : MonoBehaviour
{
    [SerializeField]
    private CommonButton BtnTwitter;
    [SerializeField]
    private CommonButton BtnReload;
    private GameObject NewCanvas;
    
    void Awake()
    {
        this.BtnTwitter.Event = () =>
        {
            Application.OpenURL(GlobalWord.TwitterUrl);
        };
        this.BtnReload.Event = () =>
        {
            // The button is disabled for one second against repeat taps; AddTo stops the timer if
            // this view is destroyed first.
            BtnReload.SetEnabled(false);
            Observable.Timer(System.TimeSpan.FromSeconds(1))
                .Subscribe(_=> { BtnReload.SetEnabled(true); }).AddTo(this);
            LoadIconView.Show();
            // The loading icon stays up until the server time reply arrives. The game reboots only
            // when maintenance has ended.
            GRTimeUtil.GetServerTimeAsync(isInMaintenance => {
                LoadIconView.Hide();
				if (!isInMaintenance) {
                    GD.I.Reboot();
                }
            });
        };
        NewCanvas = new GameObject("MaintenanceView");
        var canvas = NewCanvas.AddComponent<Canvas>();
        var canvasScaler = NewCanvas.AddComponent<CanvasScaler>();
        var graphiRaycaster = NewCanvas.AddComponent<GraphicRaycaster>();
        canvas.renderMode = UnityEngine.RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = 2000;
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = GlobalParameter.ScreenSize;
        // Expand fits the whole reference resolution inside any screen shape.
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        transform.SetParent(NewCanvas.transform);
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
