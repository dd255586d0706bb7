/*
 * Shows damage numbers on a TextMeshPro text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// テキスト差分
/// </summary>
public class EffectTextHolder : MonoBehaviour {

    //対象テキスト
    [SerializeField]
    private TextMeshProUGUI Text;

    //char配列
    private char[] Chars = new char[10];

    //表示テキストのマテリアル設定
    public void SetFontMaterial(Material Materal) {
        this.Text.fontMaterial = Materal;
    }

    //表示テキストのダメージ値設定
    public void SetDamageValue(int DamageValue) {
        // ToCharsNonAlloc fills the reused Chars buffer, and its returned index is passed as the
        // length to SetCharArray, so no string is built.
        var LastIndex = DamageValue.ToCharsNonAlloc(this.Chars, 0);
        Text.SetCharArray(Chars, 0, LastIndex);
    }
}
