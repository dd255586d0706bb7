/// <summary>
/// パワーアップチュートリアルの進行（PlayerEntity.PowerTutorialPhase、0は未表示）
/// </summary>
public enum PowerTutorialPhase
{
	Finish = 1,	// 表示済み
}
