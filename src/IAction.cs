/// <summary>
/// 再生、停止アクションのインターフェース
/// Particleの停止に使用
/// </summary>
public interface IAction
{
    /// <summary>
    /// 再生
    /// </summary>
    void Play();

    /// <summary>
    /// 停止
    /// </summary>
    void Stop();
}
