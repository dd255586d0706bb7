using System;

/// <summary>
/// 徒歩移動の直接使われないインターフェース
/// </summary>
public interface IJumper
{
    /// <summary>
    /// 上下にジャンプする距離の連続した移動処理(気持ち程度、ずっと飛ぶように見える処理にしている)
    /// Distanceは飛んでいる距離
    /// AfterCBは終わったときに呼ばれるコールバック
    /// </summary>
    void Jump(float Distance, Action AfterCB = null);
}
