/// <summary>
/// Names ball kinds, with None first at the default value 0.
/// </summary>
public enum BallType
{
    None,
    Ball,
    Cerulean,
    Boss,
}
