/// <summary>
/// Names twenty rich-text colors, numbered implicitly from Aqua at 0 to Yellow at 19.
/// </summary>
public enum RichTextColor
{
    Aqua,
    Black,
    Blue,
    Brown,
    Cyan,
    DarkBlue,
    Green,
    Grey,
    Lightblue,
    Lime,
    Maroon,
    Navy,
    Olive,
    Orange,
    Purple,
    Red,
    Silver,
    Tea,
    White,
    Yellow,
}
