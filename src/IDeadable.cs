/// <summary>
/// HPがゼロになった時の死亡時の動作
/// </summary>
public interface IDeadable
{
    /// <summary>
    /// 死亡時の動作
    /// </summary>
    void Dead();
}
