/// <summary>
/// Declares two small enums: announcement popup kinds and announcement types.
/// </summary>
public enum AnnouncePopupType
{
    Info,
    Gacha,
    Event,
    Image
}

public enum AnnounceType
{
    Event,
    Announce
}
