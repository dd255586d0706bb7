/*
 * Shows a coin count as text such as "x25" in its TextMeshPro label when Init is called.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ホーム上で獲得したコインの数を表示するクラス
/// </summary>
public class HomeItemGet : MonoBehaviour {
    [SerializeField]
    TextMeshProUGUI CoinCount;

    public void Init(int Count) {
        CoinCount.text = string.Format("x{0}", Count);
    }
}
