/// <summary>
/// 限界突破チュートリアルの進行（PlayerEntity.ToppaTutorialPhase、0は未表示）
/// </summary>
public enum ToppaTutorialPhase
{
	PhaseFinish = 1,	// 表示済み
}
