/// <summary>
/// プレイヤー編成情報のEntity.
/// </summary>
public class PlayerPartyEntity : GRPlayerEntityBase
{
    public static string TableName = "player_party";
    public int Id;
    public string Title;
    public int BallId1;
    public int BallId2;
    public int BallId3;
    public int BallId4;

    /// <summary>
    /// Returns a new array in slot order 1 to 4 on each call, so edits to it do not change the
    /// party.
    /// </summary>
    public int[] GetBallIdArray()
    {
        var array = new []{ BallId1, BallId2, BallId3, BallId4 };
        return array;
    }

    public int this[int index]
    {
        get
        {
            // Indices 0 to 3 map to BallId1 through BallId4; any other index reads -1.
            switch( index ){
                case 0: return BallId1;
                case 1: return BallId2;
                case 2: return BallId3;
                case 3: return BallId4;
            }

            return -1;
        }
        set
        {
            // Writes to an index outside 0 to 3 are ignored.
            switch( index ){
                case 0: BallId1 = value;break;
                case 1: BallId2 = value;break;
                case 2: BallId3 = value;break;
                case 3: BallId4 = value;break;
            }
        }
    }
}
