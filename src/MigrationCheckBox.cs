/*
 * Sizes one warning checkbox row to fit its text and exposes the resulting height.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 警告文章のチェックボックスコンポーネント
/// </summary>
public class MigrationCheckBox : MonoBehaviour
{
    public float Height { get; private set; }

    public Toggle CheckBoxToggle;

    [SerializeField]
    private Text ItemText;

    [SerializeField]
    private RectTransform Transform;

    /// <summary>
    /// テキストをセットしCheckBox本体のサイズ変更を行う.
    /// サイズが変わることでScrollViewのgap値が変更され、
    /// Popupのサイズも移動するので画面内に収まる用に対応している。
    /// </summary>
    /// <param name="itemString"></param>
    public void Init(string itemString)
    {
        //まずはテキストの行数を計測
        var preHeight = ItemText.preferredHeight;

        //テキストをセットした場合のテキストの行数を計測
        ItemText.text = itemString;
        // Grows the box by the text's height change, e.g. a preferred height going from 30 to 90
        // adds 60, turning a 100-high box into 160; shorter text shrinks it.
        var diffHeight = ItemText.preferredHeight - preHeight;

        //ScrollViewのgap値が変わるためPopupのサイズが変わるので、
        //その計測をする前に本体を変更したテキストの数に合わせたサイズに変更
        var transformSize = Transform.sizeDelta;
        Transform.sizeDelta = new Vector2(transformSize.x, transformSize.y + diffHeight);
        Height = Transform.sizeDelta.y;
    }
}
