/// <summary>
/// One mixed-row slot; ReusableTableModel sets exactly one of Ball or Item.
/// </summary>
public class MixedThumbModel {
    public PlayerBallEntity Ball;
    public IndexedItemContainer Item;
}
