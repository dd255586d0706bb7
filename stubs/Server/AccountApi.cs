// Stand-in for the game's account API (TaldatixAPIClient) and data-migration API (TaldatixMigrationAPIClient) (server stand-in, see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStub
{
    static class AccountApi
    {
        const long RestrictionSeconds = 3 * 24 * 3600;
        static readonly string[] ActionTypes = { "quest_start", "quest_clear", "video_start", "video_complete", "video_fail" };

        // Migration status codes of DataMigrationResponseData.MigrationStatusCode
        const int MscSuccess = 0, MscNotExist = 1, MscInvalidPair = 2, MscAlreadyExist = 3, MscAlreadyMigrated = 4, MscRestriction = 5;

        static ServerState S => GameServer.State;

        public static Response Handle(Request req)
        {
            switch (req.Path)
            {
                case "/api/gtu": return GetUser(req);
                case "/api/sp": return SpendLog(req);
                case "/api/act": return ActionLog(req);
                case "/api/upcpt": return ReceiveCompensations(req);
                case "/api/migrate/rg": return IssueMigrationId(req);
                case "/api/migrate/vd": return ValidateMigrationId(req);
                case "/api/migrate/ad": return IsMigrationFinished(req);
                case "/api/migrate/mg": return Migrate(req);
            }
            return Response.NotFound();
        }

        static Response Ok(Dictionary<string, object> fields = null)
        {
            var d = new Dictionary<string, object> { ["sc"] = 0 };
            if (fields != null) foreach (var kv in fields) d[kv.Key] = kv.Value;
            return Response.Json(200, d);
        }

        static Response Failed(int status = 200, int msc = -1)
        {
            var d = new Dictionary<string, object> { ["sc"] = 1 };
            if (msc >= 0) d["msc"] = msc;
            return Response.Json(status, d);
        }

        static Account Find(string td) => td != null && S.Accounts.TryGetValue(td, out var a) ? a : null;

        /// <summary>The account named by td whose current token is tn; null if either does not match.</summary>
        static Account Authorize(Request req)
        {
            var a = Find(req.Arg("td"));
            return a != null && a.Tn == req.Arg("tn") ? a : null;
        }

        static string NewToken(Account a) => a.Tn = GameServer.RandomHex(16);

        static string Bld(Account a) => a.RestrictedUntil > GameServer.Now ? DateTimeOffset.FromUnixTimeSeconds(a.RestrictedUntil).ToLocalTime().ToString("yyyy/MM/dd HH:mm") : "";

        // sgi=1 creates an account; sgi=2 (start) and 3 (resume) with td read a known one.
        static Response GetUser(Request req)
        {
            Account a;
            var fields = new Dictionary<string, object>();
            if (req.Arg("sgi") == "1")
            {
                a = new Account { Td = GameServer.RandomHex(32), CreatedAt = GameServer.Now };
                do a.Usid = GameServer.RandomFrom("123456789", 1) + GameServer.RandomFrom("0123456789", 8);
                while (S.Accounts.Values.Any(x => x.Usid == a.Usid));
                S.Accounts[a.Td] = a;
                fields["td"] = a.Td;
                fields["usid"] = a.Usid;
            }
            else
            {
                a = Find(req.Arg("td"));
                if (a == null) return Failed();
            }
            string tn = NewToken(a);
            fields["tn"] = GameServer.Enc(tn);
            fields["bld"] = Bld(a);
            fields["bn"] = a.Banned ? 1 : 0;
            fields["dh"] = GameServer.Enc(tn + "," + (a.SkipHashValidate ? 1 : 0));
            // Pending compensations, each number hidden as "tn,value" under the new token.
            fields["cpt"] = a.Compensations.Where(c => !c.Received).Select(c => new Dictionary<string, object>
            {
                ["cmd"] = GameServer.Enc(tn + "," + c.Id),
                ["itd"] = GameServer.Enc(tn + "," + c.ItemId),
                ["am"] = GameServer.Enc(tn + "," + c.Amount),
                ["ms"] = c.Message ?? "",
            }).ToList();
            GameServer.Save();
            return Ok(fields);
        }

        static Response SpendLog(Request req)
        {
            var a = Authorize(req);
            string spa = a == null ? null : GameServer.DecWithPrefix(req.Arg("spa"), a.Tn);
            if (spa == null) return Failed();
            a.SpendLog.Add(new Dictionary<string, string>
            {
                ["at"] = GameServer.Now.ToString(), ["stp"] = req.Arg("stp"), ["spa"] = spa,
                ["otd"] = req.Arg("otd"), ["am"] = req.Arg("am"), ["odl"] = req.Arg("odl") ?? "",
            });
            string tn = NewToken(a);
            GameServer.Save();
            return Ok(new Dictionary<string, object> { ["tn"] = GameServer.Enc(tn) });
        }

        static Response ActionLog(Request req)
        {
            var a = Find(req.Arg("td"));
            string type = req.Arg("type");
            if (a == null || !ActionTypes.Contains(type)) return Failed();
            var entry = req.Query.Where(kv => kv.Key != "td").ToDictionary(kv => kv.Key, kv => kv.Value);
            entry["at"] = GameServer.Now.ToString();
            a.ActionLog.Add(entry);
            GameServer.Save();
            return Ok();
        }

        // data: comma-separated encrypted "tn,compensationId" of compensations the game has granted.
        static Response ReceiveCompensations(Request req)
        {
            var a = Authorize(req);
            if (a == null || string.IsNullOrEmpty(req.Arg("data"))) return Failed();
            var granted = new List<Compensation>();
            foreach (var part in req.Arg("data").Split(','))
            {
                var id = GameServer.DecWithPrefix(part, a.Tn);
                var c = id == null ? null : a.Compensations.FirstOrDefault(x => x.Id.ToString() == id && !x.Received);
                if (c == null) return Failed();
                granted.Add(c);
            }
            granted.ForEach(c => c.Received = true);
            string tn = NewToken(a);
            GameServer.Save();
            return Ok(new Dictionary<string, object> { ["tn"] = GameServer.Enc(tn) });
        }

        static string Hidden(string value) => GameServer.Enc(GameServer.RandomHex(8) + "," + value);

        static Migration FindMigration(Request req)
        {
            var id = GameServer.Dec(req.Arg("erd"));
            return id != null && S.Migrations.TryGetValue(id, out var m) ? m : null;
        }

        // Issues a migration id (the password the player types on the new device) and the file prefix of the uploaded data.
        static Response IssueMigrationId(Request req)
        {
            var a = Authorize(req);
            if (a == null) return Failed();
            if (a.RestrictedUntil > GameServer.Now) return Failed(403, MscRestriction);
            int msc = MscAlreadyExist;
            if (a.MigrationId == null || S.Migrations[a.MigrationId].UsedByTd != null)
            {
                var m = new Migration { OwnerTd = a.Td, FilePrefix = GameServer.RandomHex(32), IssuedAt = GameServer.Now };
                do m.Id = GameServer.RandomFrom("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8);
                while (S.Migrations.ContainsKey(m.Id));
                S.Migrations[m.Id] = m;
                a.MigrationId = m.Id;
                msc = MscSuccess;
            }
            var mig = S.Migrations[a.MigrationId];
            string tn = NewToken(a);
            GameServer.Save();
            return Ok(new Dictionary<string, object> { ["msc"] = msc, ["rd"] = mig.Id, ["ppx"] = Hidden(mig.FilePrefix), ["tn"] = GameServer.Enc(tn) });
        }

        static Response ValidateMigrationId(Request req)
        {
            var a = Find(req.Arg("td"));
            if (a == null) return Failed();
            if (a.RestrictedUntil > GameServer.Now) return Failed(403, MscRestriction);
            var m = FindMigration(req);
            if (m == null) return Failed(400, MscInvalidPair);
            if (m.UsedByTd != null) return Failed(400, MscAlreadyMigrated);
            return Ok(new Dictionary<string, object> { ["msc"] = MscSuccess, ["ppx"] = Hidden(m.FilePrefix) });
        }

        // Asked by the device that issued the id: has its data been taken over by another device?
        static Response IsMigrationFinished(Request req)
        {
            var a = Find(req.Arg("td"));
            var m = FindMigration(req);
            if (a == null || m == null || m.OwnerTd != a.Td) return Failed();
            return Ok(new Dictionary<string, object> { ["msc"] = MscSuccess, ["mg"] = Hidden(m.UsedByTd != null ? "true" : "false") });
        }

        // The new device takes the data over: the id must belong to the account with user id ipId, and is used once.
        static Response Migrate(Request req)
        {
            var a = Authorize(req);
            if (a == null) return Failed();
            if (a.RestrictedUntil > GameServer.Now) return Failed(403, MscRestriction);
            var m = FindMigration(req);
            if (m == null) return Failed(400, MscNotExist);
            var owner = Find(m.OwnerTd);
            if (owner == null || owner.Usid != req.Arg("ipId") || owner.Td == a.Td) return Failed(400, MscInvalidPair);
            if (m.UsedByTd != null) return Failed(400, MscAlreadyMigrated);
            m.UsedByTd = a.Td;
            m.UsedAt = GameServer.Now;
            owner.RestrictedUntil = GameServer.Now + RestrictionSeconds;
            GameServer.Save();
            return Ok(new Dictionary<string, object> { ["msc"] = MscSuccess, ["mg"] = Hidden("true") });
        }
    }
}
