using UnityEngine;

/// <summary>
/// アセットキャッシュへのアクセスのアクセスを豪徳する事で使用用途が分類できるという前提で
/// アセットバンドルへアクセスしたかどうか記録し、もし使用していない場合はキャッシュから除くための機能です。
/// 一度もアクセスが無い場合によって除去すべきであるかを判定する際に用いる機能です。
/// </summary>
public interface ICacheAccessObservable
{
    /// <summary>
    /// アセットキャッシュへのアクセスを行った時にのみ発火するフラグです
    /// </summary>
    bool AccessedAfterSave { get; set; }

    /// <summary>
    /// アクセス回数と時刻の記録を消去する関数です。
    /// </summary>
    void ResetAccess();
}
