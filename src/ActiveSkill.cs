/// <summary
/// アクティブスキルスーパークラス
/// </summary>
public abstract class ActiveSkill : AbstractBallSkill
{
}
