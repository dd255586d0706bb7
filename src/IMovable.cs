/// <summary>
/// 動かすことができるオブジェクト
/// </summary>
public interface IMovable
{
    /// <summary>
    /// 動かし始めるときの処理
    /// </summary>
    void MoveStart();

    /// <summary>
    /// 移動処理
    /// </summary>
    void Move();

    /// <summary>
    /// 停止させたときの処理
    /// </summary>
    void Stop();

    /// <summary>
    /// 中断させたい時の処理
    /// </summary>
    void Pause();

    /// <summary>
    /// 再開させたい時の処理
    /// </summary>
    void Play();
}
