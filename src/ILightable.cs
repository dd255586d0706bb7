using UnityEngine;

/// <summary>
/// 光らせるオブジェクト
/// </summary>
public interface ILightable
{
    /// <summary>
    /// 光らせることができるか
    /// </summary>
    /// <param name="Obj">光る可能性がある周辺物(基本全ての球オブジェクト)</param>
    bool CanLight(GameObject Obj);

    /// <summary>
    /// 光った時の挙動
    /// </summary>
    /// <param name="Enable">光るかどうか。</param>
    void OnLight(bool Enable);
}
