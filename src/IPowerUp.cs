/// <summary>
/// 強化することができることのインターフェース
/// </summary>
public interface IPowerUp
{
    /// <summary>
    /// 強化する(factorは能力値に加算する倍率、timeは強化する時間)
    /// </summary>
    /// <param name="factor"></param>
    ///<param name="time"></param>
    void PowerUp(float factor, float time);

    /// <summary>
    /// 強化状態から戻す
    /// </summary>
    void Reset();

    /// <summary>
    /// 強化状態かを判定する
    /// </summary>
    bool IsPowerUp();
}
