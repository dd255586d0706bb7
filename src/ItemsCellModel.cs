/// <summary>
/// Row of item containers; ReusableTableModel leaves unused slots null.
/// </summary>
public class ItemsCellModel : BaseMultiCellModel {
    public IndexedItemContainer[] Items;
}
