// Stand-in for the game servers' database (server stand-in, see README): accounts, migrations, rankings, ad counts and the maintenance switch, kept in memory or in state.json of a data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServerStub
{
    class ServerState
    {
        public Dictionary<string, Account> Accounts { get; set; } = new Dictionary<string, Account>();
        public Dictionary<string, Migration> Migrations { get; set; } = new Dictionary<string, Migration>();
        public Dictionary<string, Dictionary<string, RankEntry>> Rankings { get; set; } = new Dictionary<string, Dictionary<string, RankEntry>>();
        public Dictionary<string, int> AdImpressions { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, int> AdClicks { get; set; } = new Dictionary<string, int>();
        /// <summary>"mn" of the server time answer: true while the game is in maintenance (a person sets it in state.json).</summary>
        public bool Maintenance { get; set; }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };

        public static ServerState Load(string dataDir)
        {
            if (dataDir == null) return new ServerState();
            string file = Path.Combine(dataDir, "state.json");
            return File.Exists(file) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(file), Options) : new ServerState();
        }

        public void Save(string dataDir)
        {
            if (dataDir == null) return;
            Directory.CreateDirectory(dataDir);
            File.WriteAllText(Path.Combine(dataDir, "state.json"), JsonSerializer.Serialize(this, Options));
        }
    }

    class Account
    {
        public string Td { get; set; }
        public string Usid { get; set; }
        public string Tn { get; set; }
        public long CreatedAt { get; set; }
        public bool Banned { get; set; }
        /// <summary>The "dh" flag: 1 lets the game skip its save-data hash check.</summary>
        public bool SkipHashValidate { get; set; }
        /// <summary>Until this time (unix s) the account may not hand its data over again (after it was taken over on another device).</summary>
        public long RestrictedUntil { get; set; }
        public string MigrationId { get; set; }
        public List<Compensation> Compensations { get; set; } = new List<Compensation>();
        public List<Dictionary<string, string>> SpendLog { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> ActionLog { get; set; } = new List<Dictionary<string, string>>();
    }

    /// <summary>A compensation for one account: pending until the game confirms it through /api/upcpt.</summary>
    class Compensation
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public int Amount { get; set; }
        public string Message { get; set; }
        public bool Received { get; set; }
    }

    class Migration
    {
        public string Id { get; set; }
        public string OwnerTd { get; set; }
        public string FilePrefix { get; set; }
        public long IssuedAt { get; set; }
        public string UsedByTd { get; set; }
        public long UsedAt { get; set; }
    }

    class RankEntry
    {
        public string Name { get; set; }
        public int Score { get; set; }
        public long ScoredAt { get; set; }
        public string Token { get; set; }
    }
}
