// Stand-in for the native-ad server that AdService.GetGRSSPUrl / NativeAdButton ask (server stand-in, see README).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServerStub
{
    static class AdApi
    {
        const string Base = "https://ads.example/yie/ld/";

        public static Response Handle(Request req)
        {
            var ads = JsonDocument.Parse(File.ReadAllText(Path.Combine(GameServer.FilesDir, "ads.json"))).RootElement.GetProperty("ads").EnumerateArray().ToList();
            string zone = req.Arg("zoneid");
            string adId = req.Arg("ad");
            var state = GameServer.State;

            if (req.Path == "/yie/ld/nad")
            {
                if (string.IsNullOrEmpty(zone) || ads.Count == 0) return Response.Json(400, new Dictionary<string, object>());
                // Rotation: the ad shown least often in this zone goes next.
                var ad = ads.OrderBy(a => Count(state.AdImpressions, a.GetProperty("id").GetString(), zone)).First();
                string id = ad.GetProperty("id").GetString();
                var image = new Dictionary<string, object> { ["url"] = Base + "img/" + id + ".png" };
                var body = new Dictionary<string, object>
                {
                    ["icon"] = image, ["screenshots"] = image,
                    ["title"] = ad.GetProperty("title").GetString(),
                    ["description"] = ad.GetProperty("description").GetString(),
                    ["landingURL"] = ad.GetProperty("landing").GetString(),
                    ["trackings"] = new[] { Base + "imp?ad=" + id + "&zoneid=" + zone },
                    ["clicktrackers"] = new[] { Base + "clk?ad=" + id + "&zoneid=" + zone },
                };
                return Response.Json(200, new Dictionary<string, object> { [zone] = body });
            }
            if (req.Path.StartsWith("/yie/ld/img/") && ads.Any(a => req.Path == "/yie/ld/img/" + a.GetProperty("id").GetString() + ".png"))
                return Response.Bytes(File.ReadAllBytes(Path.Combine(GameServer.FilesDir, "ad_icon.png")), "image/png");
            if ((req.Path == "/yie/ld/imp" || req.Path == "/yie/ld/clk") && zone != null && ads.Any(a => a.GetProperty("id").GetString() == adId))
            {
                var counts = req.Path == "/yie/ld/imp" ? state.AdImpressions : state.AdClicks;
                counts[adId + "@" + zone] = Count(counts, adId, zone) + 1;
                GameServer.Save();
                return Response.Json(200, new Dictionary<string, object>());
            }
            return Response.NotFound();
        }

        static int Count(Dictionary<string, int> counts, string adId, string zone) => counts.TryGetValue(adId + "@" + zone, out int n) ? n : 0;
    }
}
