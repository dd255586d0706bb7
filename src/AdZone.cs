/// <summary>
/// Lists ad zones in Banner, Rect, Inst and Video groups, with BannerFooter at 0.
/// </summary>
public enum AdZone
{
    BannerFooter = 0,
    BannerHeader,
    RectPause,
    RectGameOver,
    RectLoading,
    InstChangeScene,
    FullScreenInst,
    VideoRecoverAP,
    VideoContinue,
    VideoHome,
    VideoPower,
}
