/// <summary>
/// 空のセルのModel
/// </summary>
public class CommonEmptyCellModel : BaseReusableCellModel {
}
