using UnityEngine;

/// <summary>
/// 上下左右に瞬間的に移動させる処理のインターフェース
/// </summary>
public interface ITable
{
    /// <summary>
    /// The method takes no arguments, so implementers must draw on their own state.
    /// </summary>
    void UpdateTable();
}
