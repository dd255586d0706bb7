/// <summary>
/// Maps each AdZone value to its ad settings: unit id, spot id, display percentage, length and
/// maximum count. Every method rebuilds an eleven-entry array on each call from GM.I words and
/// params and indexes it by the enum's integer value, so array order must follow AdZone's
/// declaration order.
/// </summary>
public static class AdZoneExt
{
    public static string ObtainId(this AdZone value)
    {
        string[] ids = {
            GM.I.GetWord("banner_id_footer_android"),
            GM.I.GetWord("banner_id_header_android"),
            GM.I.GetWord("rect_id_pause_android"),
            GM.I.GetWord("rect_id_gameover_android"),
            GM.I.GetWord("rect_id_loading_android"),
            GM.I.GetWord("inst_id_changescene_android"),
            GM.I.GetWord("fullscreen_interstitial_android"),
            GM.I.GetWord("video_id_android"),
            GM.I.GetWord("video_id_android"),//continue
            GM.I.GetWord("video_id_android"),//home
            GM.I.GetWord("video_id_android") //power
        };
        // A value outside 0 to 10 throws IndexOutOfRangeException, and the last four zones all
        // resolve to the same video id word.
        return ids[(int)value];
    }

    public static int ObtainSpotId(this AdZone value)
    {
        // All four int.Parse calls run on every call, so a non-numeric spot word throws
        // FormatException even when a non-video zone is asked for; the first seven zones get 0.
        int[] spotIds = {
            0, 
            0, 
            0,
            0, 
            0, 
            0, 
            0, 
            int.Parse(GM.I.GetWord("video_recover_ap_spot_id_android")),
            int.Parse(GM.I.GetWord("video_continue_spot_id_android")),
            int.Parse(GM.I.GetWord("video_home_spot_id_android")),
            int.Parse(GM.I.GetWord("video_enhance_spot_id_android"))
        };
        return spotIds[(int)value];
    }

    public static float ObtainPercent(this AdZone value)
    {
        // Only the entries at index 5 and 6 come from params; every other zone is fixed at 100.
        float[] percents = {
            100,
            100,
            100,
            100,
            100,
            GM.I.GetParam("percent_inst_changescene"),
            GM.I.GetParam("percent_full_screen_gacha_end"),//フルスクリーン広告
            100,
            100,
            100,
            100
        };
        return percents[(int)value];
    }

    public static int ObtainWordLength(this AdZone value)
    {
        // Every zone gets the same value of 1000.
        int[] lengths = {
            1000,
            1000,
            1000,
            1000,
            1000,
            1000,
            1000,
            1000,
            1000,
            1000,
            1000
        };
        return lengths[(int)value];
    }

    public static int ObtainMaxCount(this AdZone value)
    {
        // The cast truncates toward zero, so a param of 2.9 yields 2; zones without video get 0.
        int[] counts = {
            0, 
            0, 
            0,
            0, 
            0, 
            0, 
            0,
            (int)GM.I.GetParam("video_count_recover_ap"),
            (int)GM.I.GetParam("video_count_continue"),
            (int)GM.I.GetParam("video_count_home"),
            (int)GM.I.GetParam("video_count_power")
        };
        return counts[(int)value];
    }
}
