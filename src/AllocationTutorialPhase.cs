/// <summary>
/// 割り振りチュートリアルの進行（PlayerEntity.AllocationTutorialPhase、0は未表示）
/// </summary>
public enum AllocationTutorialPhase
{
	Finish = 1,	// 表示済み
}
