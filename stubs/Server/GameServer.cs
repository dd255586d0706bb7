// Stand-in for the game's servers and CDN (server stand-in, see README): an HTTP server on 127.0.0.1 that routes by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using ObvaTro;

namespace GameServerStub
{
    public static class GameServer
    {
        static HttpListener listener;
        static readonly object gate = new object();

        internal static ServerState State;
        internal static string DataDir;
        internal static string FilesDir => Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>Starts the server on a free port of 127.0.0.1 and returns its base URL. State is kept in dataDir (state.json) if given, else in memory.</summary>
        public static string Start(string dataDir = null)
        {
            Stop();
            DataDir = dataDir;
            State = ServerState.Load(dataDir);
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (attempt < 5) { continue; }
                listener = l;
                Task.Run(() => Serve(l));
                return "http://127.0.0.1:" + port + "/";
            }
        }

        public static void Stop()
        {
            var l = listener;
            listener = null;
            if (l != null) l.Close();
        }

        static async Task Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            Response res;
            try
            {
                var req = Request.From(ctx.Request);
                lock (gate)
                {
                    // The stored state is read again for each request, so a person's edit of state.json (maintenance) counts at once.
                    if (DataDir != null) State = ServerState.Load(DataDir);
                    res = Route(req);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[GameServer] " + e);
                res = Response.Json(500, new Dictionary<string, object> { ["sc"] = 1 });
            }
            try
            {
                ctx.Response.StatusCode = res.Status;
                ctx.Response.ContentType = res.ContentType;
                ctx.Response.ContentLength64 = res.Body.Length;
                ctx.Response.OutputStream.Write(res.Body, 0, res.Body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        static Response Route(Request req)
        {
            string p = req.Path;
            if (p == "/api/fst") return ServerTime();
            if (p.StartsWith("/prd/resources/") || p.StartsWith("/gear_bridge/") || (p.StartsWith("/prd/") && p.EndsWith(".json.encrypted.zip"))) return Cdn.Handle(req);
            if (p.StartsWith("/api/ranking/")) return RankingApi.Handle(req);
            if (p.StartsWith("/api/")) return AccountApi.Handle(req);
            if (p.StartsWith("/yie/ld/")) return AdApi.Handle(req);
            return Response.NotFound();
        }

        // {"st": the unix time encrypted with the server IV, "mn": maintenance}
        static Response ServerTime()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return Response.Json(200, new Dictionary<string, object> { ["st"] = Enc(now.ToString()), ["mn"] = State.Maintenance });
        }

        internal static void Save() => State.Save(DataDir);

        internal static string Enc(string text) => AesEncryptor.EncryptIV(text, AesEncryptor.GetServerIV());

        /// <summary>Decrypts a field; null if it is not a valid cipher text. A '+' that reached us as a space is put back.</summary>
        internal static string Dec(string cipher)
        {
            if (string.IsNullOrEmpty(cipher)) return null;
            try { return AesEncryptor.DecryptIV(cipher.Replace(' ', '+'), AesEncryptor.GetServerIV()); }
            catch (Exception) { return null; }
        }

        /// <summary>Decrypts "prefix,value" and returns value if the prefix matches; else null.</summary>
        internal static string DecWithPrefix(string cipher, string prefix)
        {
            var plain = Dec(cipher);
            if (plain == null || !plain.StartsWith(prefix + ",")) return null;
            return plain.Substring(prefix.Length + 1);
        }

        internal static string RandomHex(int chars) => Convert.ToHexString(RandomNumberGenerator.GetBytes((chars + 1) / 2)).ToLowerInvariant().Substring(0, chars);

        internal static string RandomFrom(string alphabet, int length)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++) sb.Append(alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]);
            return sb.ToString();
        }

        internal static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    class Request
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Query;
        public Dictionary<string, string> Form;

        public string Arg(string name)
        {
            if (Form != null && Form.TryGetValue(name, out var f)) return f;
            return Query.TryGetValue(name, out var q) ? q : null;
        }

        public static Request From(HttpListenerRequest r)
        {
            string raw = r.RawUrl ?? "/";
            int q = raw.IndexOf('?');
            var req = new Request
            {
                Method = r.HttpMethod,
                Path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q)),
                Query = ParsePairs(q < 0 ? "" : raw.Substring(q + 1)),
            };
            if (r.HasEntityBody)
            {
                using var reader = new StreamReader(r.InputStream, Encoding.UTF8);
                req.Form = ParsePairs(reader.ReadToEnd());
            }
            return req;
        }

        // application/x-www-form-urlencoded pairs; '+' is kept as is (the game's Base64 fields carry it).
        static Dictionary<string, string> ParsePairs(string text)
        {
            var d = new Dictionary<string, string>();
            foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                string v = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                d[k] = v;
            }
            return d;
        }
    }

    class Response
    {
        public int Status;
        public string ContentType;
        public byte[] Body;

        public static Response Json(int status, object value) => new Response { Status = status, ContentType = "application/json; charset=utf-8", Body = JsonSerializer.SerializeToUtf8Bytes(value) };
        public static Response Bytes(byte[] body, string contentType = "application/octet-stream") => new Response { Status = 200, ContentType = contentType, Body = body };
        public static Response NotFound() => new Response { Status = 404, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("Not Found") };
    }
}
