using UnityEngine;

/// <summary>
/// 大きさを取得するためのインターフェース
/// </summary>
public interface ISize
{
    /// <summary>
    /// 大きさを取得する
    /// </summary>
    Vector2 GetSize();
}
