/// <summary>
/// Tags where a present came from: None at 0, then nine sources.
/// </summary>
public enum PresentOrigin
{
    None = 0,
    Debug,
    Tutorial,
    Battle,
    LoginBonus,
    VideoAd,
    Gacha,
    Mission,
    Home,
    Compensation,
}
