// Stand-in for the event ranking API (RankAPIClient) (server stand-in, see README): one ranking per (grid, evid) of the scores sent.
using System.Collections.Generic;
using System.Linq;

namespace GameServerStub
{
    static class RankingApi
    {
        const int AlreadyRegistered = 3;

        public static Response Handle(Request req)
        {
            string key = req.Arg("grid") + ":" + req.Arg("evid");
            if (!GameServer.State.Rankings.TryGetValue(key, out var board))
                GameServer.State.Rankings[key] = board = new Dictionary<string, RankEntry>();
            string uid = req.Arg("uid");
            board.TryGetValue(uid ?? "", out var me);

            switch (req.Path)
            {
                case "/api/ranking/regist":
                    if (string.IsNullOrEmpty(uid)) return Status(1);
                    if (me != null) return Status(AlreadyRegistered);
                    board[uid] = me = new RankEntry { Name = req.Arg("name") ?? "", ScoredAt = GameServer.Now };
                    return WithToken(me, null);

                case "/api/ranking/send-score":
                {
                    if (me == null || me.Token != req.Arg("grtn")) return Status(1);
                    var text = GameServer.DecWithPrefix(req.Arg("grs"), me.Token);
                    if (!int.TryParse(text, out int score)) return Status(1);
                    if (score > me.Score) { me.Score = score; me.ScoredAt = GameServer.Now; }
                    return WithToken(me, null);
                }

                case "/api/ranking/get-ranking":
                    if (me == null) return Status(1);
                    return WithToken(me, new Dictionary<string, object> { ["rank"] = RankOf(board, me) });

                case "/api/ranking/get-ranking-list":
                {
                    if (!int.TryParse(req.Arg("min"), out int min) || !int.TryParse(req.Arg("max"), out int max)) return Status(1);
                    var list = Ordered(board).Select(e => new { e, rank = RankOf(board, e) })
                        .Where(x => x.rank >= min && x.rank <= max)
                        .Select(x => new Dictionary<string, object> { ["rank"] = x.rank, ["name"] = x.e.Name, ["score"] = x.e.Score.ToString() })
                        .ToList();
                    return Response.Json(200, new Dictionary<string, object> { ["sc"] = 0, ["ranking"] = list });
                }

                case "/api/ranking/rename":
                    if (me == null || me.Token != req.Arg("grtn") || string.IsNullOrEmpty(req.Arg("name"))) return Status(1);
                    me.Name = req.Arg("name");
                    return WithToken(me, new Dictionary<string, object> { ["name"] = me.Name });
            }
            return Response.NotFound();
        }

        static IEnumerable<RankEntry> Ordered(Dictionary<string, RankEntry> board) => board.Values.OrderByDescending(e => e.Score).ThenBy(e => e.ScoredAt);

        // Competition ranking: 1 + the number of players with a higher score.
        static int RankOf(Dictionary<string, RankEntry> board, RankEntry me) => 1 + board.Values.Count(e => e.Score > me.Score);

        static Response Status(int sc) => Response.Json(200, new Dictionary<string, object> { ["sc"] = sc });

        // Every accepted call hands out a fresh token that the next call must send back.
        static Response WithToken(RankEntry me, Dictionary<string, object> fields)
        {
            me.Token = GameServer.RandomHex(16);
            var d = new Dictionary<string, object> { ["sc"] = 0, ["grtn"] = GameServer.Enc(me.Token) };
            if (fields != null) foreach (var kv in fields) d[kv.Key] = kv.Value;
            GameServer.Save();
            return Response.Json(200, d);
        }
    }
}
