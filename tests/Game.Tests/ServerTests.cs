// Tests of the game's migration response parsing (src/DataMigrationResponseData.cs) against the server stand-in.
// Needs a ProjectReference to stubs/Server/Server.csproj in the test project.
using System.Collections.Generic;
using System.Net.Http;
using GameServerStub;
using ObvaTro;
using Xunit;

public class ServerTests
{
    [Fact]
    public void MigrationIdIsHandedOverOnce()
    {
        // GameServer.Start returns the base address of the server, and the finally block stops it
        // even when an assertion fails.
        var http = new HttpClient { BaseAddress = new System.Uri(GameServer.Start()) };
        try
        {
            // These helpers block on Result, so each request finishes before the next step reads
            // its answer.
            string Get(string path) => http.GetAsync(path).Result.Content.ReadAsStringAsync().Result;
            DataMigrationResponseData Post(string path, Dictionary<string, string> form) =>
                new DataMigrationResponseData(http.PostAsync(path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
            string Dec(string s) => AesEncryptor.DecryptIV(s, AesEncryptor.GetServerIV());
            // Erd escapes the encrypted id because it is put straight into a query string.
            string Erd(string id) => System.Uri.EscapeDataString(AesEncryptor.EncryptIV(id, AesEncryptor.GetServerIV()));

            var oldDevice = JsonNode.Parse(Get("/api/gtu?sgi=1"));
            string oldTd = oldDevice["td"].Get<string>();
            // The tn from the device response comes back encrypted, so it is decrypted before it
            // is posted.
            var issued = Post("/api/migrate/rg", new Dictionary<string, string> { ["td"] = oldTd, ["tn"] = Dec(oldDevice["tn"].Get<string>()), ["plId"] = "2" });
            Assert.True(issued.IsSuccess);
            Assert.Equal(DataMigrationResponseData.MigrationStatusCode.Success, issued.MSC);
            Assert.False(string.IsNullOrEmpty(issued.PPX));

            var confirm = "/api/migrate/ad?td=" + oldTd + "&erd=" + Erd(issued.RD);
            // Before any device migrates, the issued id is reported as not yet used.
            Assert.False(new DataMigrationResponseData(Get(confirm)).IsUsedMigrationID);

            var newDevice = JsonNode.Parse(Get("/api/gtu?sgi=1"));
            // Here erd is left unescaped, because FormUrlEncodedContent encodes form values
            // itself.
            var form = new Dictionary<string, string>
            {
                ["erd"] = AesEncryptor.EncryptIV(issued.RD, AesEncryptor.GetServerIV()), ["td"] = newDevice["td"].Get<string>(),
                ["tn"] = Dec(newDevice["tn"].Get<string>()), ["ipId"] = oldDevice["usid"].Get<string>(), ["plId"] = "2",
            };
            // The new device migrates with the old device's usid and the issued id.
            var migrated = Post("/api/migrate/mg", form);
            Assert.True(migrated.IsSuccess && migrated.IsUsedMigrationID);
            // After the migration, the same confirm request now reports the id as used.
            Assert.True(new DataMigrationResponseData(Get(confirm)).IsUsedMigrationID);
            // Posting the identical form a second time must fail, so each id can be handed over
            // only once.
            Assert.False(Post("/api/migrate/mg", form).IsSuccess);
        }
        finally { GameServer.Stop(); }
    }
}
