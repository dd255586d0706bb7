/*
 * Scales the object so a bitmap-font Text shows at its font size: OnValidate reads the Text's
 * fontSize and the font's lineHeight and sets a uniform scale of their ratio.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// アタッチされたオブジェクトのlocalscaleを調整します
/// </summary>
public class BitmapFontScaling : MonoBehaviour
{
    [SerializeField]
    int textSize;

    // フォールバックデフォルト用
    public void OnValidate()
    {
        if (targetText == null)
        {
            targetText = GetComponent<Text>();
        }

        if (targetText == null || targetText.font == null || targetText.font.dynamic)
        {
            return;
        }
        GetFontSize();
        UpdateScale();
    }

    float bitmapFontOriginScale;
    Text targetText;

    private void GetFontSize()
    {
        textSize = targetText.fontSize;
        bitmapFontOriginScale = targetText.font.lineHeight;
    }

    private void UpdateScale()
    {
        float ratio;
        // A zero size or line height falls back to 1 rather than dividing; size 24 with line
        // height 48 gives 0.5.
        if (textSize <= 0 || bitmapFontOriginScale <= 0)
        {
            ratio = 1;
        }
        else
        {
            ratio = textSize / (float)bitmapFontOriginScale;
        }
        transform.localScale = new Vector3(ratio, ratio, ratio);
    }
}
