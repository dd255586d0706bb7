// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest, DownloadHandler and UnityWebRequestAsyncOperation (engine stand-in, see README).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string method;
        WebTransfer transfer;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        public string url { get; }
        /// <summary>
        /// Always present here, so downloadHandler is never null; in Unity the two-argument
        /// constructor attaches no download handler, and only helpers such as Get add one.
        /// </summary>
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (transfer != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            var operation = new UnityWebRequestAsyncOperation(this);
            transfer = new WebTransfer(url, method, null, null, operation.Finish);
            downloadHandler.Source = transfer;
            return operation;
        }

        public AsyncOperation Send() => SendWebRequest();

        public bool isDone => transfer != null && transfer.Done;
        public bool isNetworkError => isDone && transfer.NetworkError;
        public bool isHttpError => isDone && !transfer.NetworkError && transfer.StatusCode >= 400;
        public long responseCode => isDone ? transfer.StatusCode : 0;
        public float downloadProgress => transfer == null ? 0f : transfer.Progress;
        public string error => !isDone ? null : isHttpError ? "HTTP/1.1 " + transfer.HttpStatusLine : transfer.Error;

        public void Dispose() { if (transfer != null && !transfer.Done) transfer.Abort(); }
    }

    public class DownloadHandler
    {
        internal WebTransfer Source;
        public byte[] data => Source != null && Source.Done ? Source.Data : null;
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        internal void Finish() => Complete();
    }
}
