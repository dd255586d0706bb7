/// <summary>
/// Holds eight directions running clockwise from Up at 1, plus Random at 0 and None at -1.
/// </summary>
public enum Direction
{
    None = -1,
    Random = 0,
    Up,
    UpRight,
    Right,
    DownRight,
    Down,
    DownLeft,
    Left,
    UpLeft,
}
