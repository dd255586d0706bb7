// Stand-in for UniRx's ObservableWWW and WWWErrorException, over the engine stand-in's WWW.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Rx.Select(Fetch(() => new WWW(url, null, headers ?? new Dictionary<string, string>()), progress), www => www.text);

        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Fetch(() => new WWW(url, null, headers ?? new Dictionary<string, string>()), progress);

        public static IObservable<string> Post(string url, WWWForm content, Dictionary<string, string> headers, IProgress<float> progress = null) =>
            Rx.Select(Fetch(() => new WWW(url, content.data, Merge(content.headers, headers)), progress), www => www.text);

        static Dictionary<string, string> Merge(Dictionary<string, string> formHeaders, Dictionary<string, string> headers)
        {
            var merged = new Dictionary<string, string>(formHeaders);
            if (headers != null) foreach (var h in headers) merged[h.Key] = h.Value;
            return merged;
        }

        // The request starts on subscribe; each frame reports progress until it is done, then the WWW or a WWWErrorException follows.
        static IObservable<WWW> Fetch(Func<WWW> start, IProgress<float> progress) => Rx.Create<WWW>(observer =>
        {
            var www = start();
            var finished = false;
            var frames = Scheduler.MainThreadIgnoreTimeScale.EveryFrame(() =>
            {
                progress?.Report(www.progress);
                if (!www.isDone) return true;
                finished = true;
                if (!string.IsNullOrEmpty(www.error)) observer.OnError(new WWWErrorException(www, www.text));
                else { observer.OnNext(www); observer.OnCompleted(); }
                return false;
            });
            return System.Reactive.Disposables.Disposable.Create(() => { frames.Dispose(); if (!finished) www.Dispose(); });
        });
    }

    public class WWWErrorException : Exception
    {
        /// <summary>
        /// The stub carries only the WWW's error as the message and the response text. UniRx's
        /// WWWErrorException also exposes the raw error, the status code, the response headers and
        /// the WWW itself.
        /// </summary>
        public WWWErrorException(WWW www, string text) : base(www.error) { Text = text; }
        public string Text { get; }
    }
}
