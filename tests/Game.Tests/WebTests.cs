/*
 * Covers two network-facing paths. A WWW download is redirected by GAME_SERVER_URL to a local
 * HttpListener, which serves a zip of XOR-ed JSON that GRParseManager must turn back into plain
 * text. A purchase is made through PurchaseManager, and its decline must reach the error callback
 * rather than the cancel one. Each test resets EngineLoop and pumps it until a flag is set or a
 * timeout passes.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class WebTests
{
    // A master file is fetched from a game-server host (*.example → GAME_SERVER_URL) through WWW and unpacked by GRParseManager.
    [Fact]
    public void ParseManager_UnzipsMasterDownloadedThroughWWW()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped at once so
        // that HttpListener can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        // The server task writes the request path here, and the test checks it once the download
        // is done.
        string path = null;
        var served = Task.Run(async () =>
        {
            // Only one request is served; a second request would get no answer.
            var ctx = await http.GetContextAsync();
            path = ctx.Request.Url.PathAndQuery;
            var zip = new MemoryStream();
            // leaveOpen keeps the memory stream usable, and disposing the archive writes the zip's
            // directory before ToArray reads it.
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var s = archive.CreateEntry("game.json").Open())
            {
                var xored = new StringBuilder();
                // Each character is XOR-ed with 49, so the assertion below also checks that
                // GetUnzipData undoes this step.
                foreach (var c in "{\"gameMaster\":{}}") xored.Append((char)(c ^ 49));
                var bytes = Encoding.UTF8.GetBytes(xored.ToString());
                s.Write(bytes, 0, bytes.Length);
            }
            ctx.Response.OutputStream.Write(zip.ToArray());
            ctx.Response.Close();
        });
        // The variable is set only after the listener is up and before WWW is created.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        try
        {
            EngineLoop.Reset();
            var www = new WWW("https://cdn.game-api.example/master/game.zip?v=3");
            Assert.True(EngineLoop.RunUntil(() => www.isDone, 10f));
            Assert.True(string.IsNullOrEmpty(www.error));
            // Only the host is replaced; the path and query string reach the server unchanged.
            Assert.Equal("/master/game.zip?v=3", path);
            var parser = new GameObject("Parse").AddComponent<GRParseManager>();
            Assert.Equal("{\"gameMaster\":{}}", parser.GetUnzipData(www));
        }
        finally
        {
            http.Stop();
            // Clearing the variable keeps later tests from being sent to this listener.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        }
    }

    // The billing stand-in declines the payment: PurchaseManager reports an error, not a cancel.
    [Fact]
    public void PurchaseManager_DeclinedPaymentEndsAsError()
    {
        EngineLoop.Reset();
        var manager = new PurchaseManager();
        bool ready = false, failed = false, cancelled = false;
        // The init-failure callback is ignored, because only readiness is awaited.
        manager.Initialize(new System.Collections.Generic.List<string> { "coin_100" }, () => ready = true, () => { });
        Assert.True(EngineLoop.RunUntil(() => ready, 1f));
        manager.OnPurchaseFailedWithError = () => failed = true;
        manager.OnPurchaseCanceled = () => cancelled = true;
        manager.Purchase("coin_100");
        Assert.True(EngineLoop.RunUntil(() => failed, 1f));
        // The decline must go through the error callback alone and never set the cancel flag.
        Assert.False(cancelled);
    }
}
