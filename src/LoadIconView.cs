/*
 * Shows a loading overlay on its own screen-space canvas, built on demand. Show and Hide are
 * static and keep at most one view through the static View field. Once a destroyed View compares
 * equal to null, as Unity's == reports, a later Show can build it again.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Show LoadIcon and block user operation.
/// </summary>
public class LoadIconView : MonoBehaviour {

    [SerializeField]
    private BaseAnimator LoadingAnimator;

    private static LoadIconView View;
    private static GameObject NewCanvas;

    /// <summary>
    /// Generate Load prefab and displaying.
    /// </summary>
    public static void Show() {
        // A second Show while one view exists does nothing.
        if (View != null) {
            return;
        }
        GenerateCanvas();
        View = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/19_Load/Loading", true), NewCanvas.transform).GetComponent<LoadIconView>();
        View.LoadingAnimator.Play("Loading");
        // Unused assets are released while the overlay is up.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Disable load view.
    /// </summary>
    public static void Hide() {
        if (View == null) {
            return;
        }
        Destroy(View.gameObject);
        Destroy(NewCanvas);
    }

    /// <summary>
    /// Generate canvas object.
    /// </summary>
    private static void GenerateCanvas() {
        NewCanvas = new GameObject("LoadingCanvas");
        var canvas = NewCanvas.AddComponent<Canvas>();
        var canvasScaler = NewCanvas.AddComponent<CanvasScaler>();
        // The raycaster lets the overlay catch input meant for the UI beneath it.
        var graphiRaycaster = NewCanvas.AddComponent<GraphicRaycaster>();
        canvas.renderMode = UnityEngine.RenderMode.ScreenSpaceOverlay;
        // 3000 is above the maintenance canvas's 2000, so loading shows over that screen.
        canvas.sortingOrder = 3000;

        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = GlobalParameter.ScreenSize;
        // A value of 1 scales the UI by screen height only.
        canvasScaler.matchWidthOrHeight = 1;
    }
}
