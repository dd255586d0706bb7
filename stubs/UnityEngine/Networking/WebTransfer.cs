// Stand-in for the transport under Unity's WWW and UnityWebRequest: real HTTP through one HttpClient, file and jar:file reads (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One transfer in flight; its state is complete once the task tracked by the frame loop ends.
    internal sealed class WebTransfer
    {
        static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        long received, expected = -1;
        volatile bool done;

        public byte[] Data = new byte[0];
        public string Error;
        public bool NetworkError;
        public long StatusCode;
        public Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>();
        public string HttpStatusLine;

        public bool Done => done;
        public float Progress => done ? 1f : expected > 0 ? (float)Interlocked.Read(ref received) / expected : 0f;

        public WebTransfer(string url, string method, byte[] body, IDictionary<string, string> headers, Action finished = null)
        {
            var task = Task.Run(async () =>
            {
                await Run(url, method, body, headers);
                if (finished != null) EngineLoop.Post(finished);
            });
            EngineLoop.TrackIO(task);
        }

        public void Abort() => cancel.Cancel();

        async Task Run(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                var path = LocalPath(url);
                if (path != null) ReadFile(path);
                else await Fetch(Redirect(url), method, body, headers);
            }
            catch (OperationCanceledException) { NetworkError = true; Error = "Request aborted"; }
            catch (Exception e) { NetworkError = true; Error = (e.InnerException ?? e).Message; }
            finally { done = true; }
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path)) { NetworkError = true; Error = "Couldn't open file " + path; return; }
            Data = File.ReadAllBytes(path);
            received = expected = Data.Length;
            StatusCode = 200;
        }

        async Task Fetch(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            using var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null) request.Content = new ByteArrayContent(body);
            if (headers != null)
                foreach (var h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            if (request.Content != null && request.Content.Headers.ContentType == null)
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");

            using var response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
            StatusCode = (int)response.StatusCode;
            expected = response.Content.Headers.ContentLength ?? -1;
            foreach (var h in response.Headers) ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
            foreach (var h in response.Content.Headers) ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
            HttpStatusLine = StatusCode + " " + response.ReasonPhrase;
            ResponseHeaders["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + HttpStatusLine;

            using var stream = await response.Content.ReadAsStreamAsync(cancel.Token);
            var buffer = new MemoryStream();
            var chunk = new byte[81920];
            int n;
            while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
            {
                buffer.Write(chunk, 0, n);
                Interlocked.Add(ref received, n);
            }
            Data = buffer.ToArray();
            if (!response.IsSuccessStatusCode) Error = HttpStatusLine;
        }

        // A host of the game's servers (*.example) is reached at GAME_SERVER_URL: scheme, host and port replaced, path and query kept.
        internal static string Redirect(string url)
        {
            var uri = new Uri(url);
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server) || !uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase)) return url;
            var target = new Uri(server);
            return target.Scheme + "://" + target.Authority + uri.PathAndQuery;
        }

        // jar:file://<apk>!/assets/<file> is a file of the streaming assets; file:// URLs and plain paths are files.
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                var rest = url.Substring("jar:file://".Length);
                var bang = rest.IndexOf("!/", StringComparison.Ordinal);
                if (bang < 0) return rest;
                var inner = rest.Substring(bang + 2);
                if (inner.StartsWith("assets/", StringComparison.Ordinal))
                    return Path.Combine(Application.streamingAssetsPath, inner.Substring("assets/".Length));
                return Path.Combine(rest.Substring(0, bang), inner);
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring("file://".Length));
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) return null;
            return url;
        }
    }
}
