/// <summary>
/// Row of leading balls then items; unused slots stay null.
/// </summary>
public class MixedCellModel : BaseMultiCellModel {
    public MixedThumbModel[] Entities;
}
