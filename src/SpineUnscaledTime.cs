using UnityEngine;
using Spine.Unity;

using Spine;

/// <summary>
/// スケルトンのUnscaledTimeを有効にするクラス
/// </summary>
public class SpineUnscaledTime : MonoBehaviour
{
    /// <summary>
    /// Needs a SkeletonGraphic on the same object; it sets the skeleton's own speed to 1 and turns
    /// on its unscaled time once at start.
    /// </summary>
    private void Start()
    {
        var skeletonGraphic = GetComponent<SkeletonGraphic>();
        skeletonGraphic.timeScale = 1.0f;
        skeletonGraphic.unscaledTime = true;
    }
}
