/// <summary>
/// ステージの種類
/// </summary>
public enum StageType
{
    //　指定しない
    None,
    //　通常ステージ
    Normal,
    //　イベントステージ
    Event
}
