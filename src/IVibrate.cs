/// <summary>
/// 振動のインターフェース
/// </summary>
public interface IVibrate
{
    /// <summary>
    /// 初期化
    /// </summary>
    void Initialize();

    /// <summary>
    /// 振動
    /// </summary>
    void Vibrate(VibrateType Type);

    /// <summary>
    /// 解放
    /// </summary>
    void Release();
}
