/// <summary>
/// Names attack kinds, with None first at the default value 0.
/// </summary>
public enum AttackType
{
    None,
    Laser,
    Ball,
    ShockWave,
}
