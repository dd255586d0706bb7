// Stand-in for Unity's UnityEngine.WWW (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer transfer;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            transfer = new WebTransfer(url, postData == null ? "GET" : "POST", postData, headers);
        }

        public string url { get; }
        public override bool keepWaiting => !isDone;
        public bool isDone => transfer.Done;
        public float progress => transfer.Progress;
        public byte[] bytes => isDone ? transfer.Data : new byte[0];
        public string text => isDone ? Encoding.UTF8.GetString(transfer.Data) : "";
        public string error => isDone ? transfer.Error : null;
        public Dictionary<string, string> responseHeaders => isDone ? transfer.ResponseHeaders : new Dictionary<string, string>();

        public Texture2D textureNonReadable
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        public void Dispose() { if (!isDone) transfer.Abort(); }
    }
}
