/// <summary>
/// ボール解放情報のEntity.
/// </summary>
public class BallAllocationEntity : GREntityMaster
{
    /// <summary>
    /// Table name for this master.
    /// </summary>
    public static string TableName = "ball_allocation";
    public int Id;
    /// <summary>
    /// The five Point fields below each hold a value for one stat.
    /// </summary>
    public int AllocationId;
    public int PointHp;
    public int PointAttack;
    public int PointSpeed;
    public int PointWeight;
    public int PointLuck;
}
