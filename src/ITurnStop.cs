using UnityEngine;
/// <summary>
/// 一定時間止めるという処理のインターフェースeventにより止まった後に呼ぶ処理
/// </summary>

public interface ITurnStop
{
    /// <summary>
    /// This is a plain Action property, so assigning it replaces earlier handlers and += chains
    /// them.
    /// </summary>
    System.Action StopEvent { get; set; }
}
