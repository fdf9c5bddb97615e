// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient. Replies are taken in at the
// start of a frame (EngineHost.Frame waits for them, bounded by EngineHost.RealTimeoutSeconds),
// so the game sees them at a well-defined point of its virtual time.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<WWW> inFlight = new List<WWW>();

        readonly Task<Result> task;
        Result result;

        class Result { public byte[] bytes; public string error; public Dictionary<string, string> headers; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Send(url, postData, headers);
            lock (inFlight) inFlight.Add(this);
        }

        public string url { get; private set; }
        public bool isDone { get { return result != null; } }
        /// <summary>
        /// Goes straight from 0 to 1, unlike Unity, which reports partial progress while the
        /// download runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return result == null ? null : result.error; } }
        public byte[] bytes { get { return result == null || result.error != null ? new byte[0] : result.bytes; } }
        public string text
        {
            get
            {
                if (result == null || result.error != null) return "";
                return Encoding.UTF8.GetString(result.bytes);
            }
        }
        public Dictionary<string, string> responseHeaders
        {
            get { return result == null ? new Dictionary<string, string>() : result.headers; }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex == null || result == null || result.error != null) return;
            tex.LoadImage(result.bytes);
        }

        /// <summary>
        /// Does nothing: the request keeps running and stays in flight, unlike Unity, where Dispose
        /// aborts the request and frees it.
        /// </summary>
        public void Dispose() { }

        static async Task<Result> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var r = new Result { headers = new Dictionary<string, string>() };
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    r.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in response.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    if (!response.IsSuccessStatusCode)
                        r.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                r.error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host (" + e.Message + ")";
            }
            return r;
        }

        // Called at the start of every frame: waits (real time, bounded) for requests in flight and
        // takes in every reply that has arrived.
        internal static void AwaitInFlight(float timeoutSeconds)
        {
            WWW[] pending;
            lock (inFlight) pending = inFlight.ToArray();
            if (pending.Length == 0) return;
            var tasks = Array.ConvertAll(pending, w => (Task)w.task);
            try { Task.WaitAll(tasks, TimeSpan.FromSeconds(Math.Max(0, timeoutSeconds))); }
            catch (AggregateException) { }
            lock (inFlight)
                foreach (var w in pending)
                    if (w.task.IsCompleted)
                    {
                        w.result = w.task.Result;
                        inFlight.Remove(w);
                    }
        }

        internal static new void Reset()
        {
            lock (inFlight) inFlight.Clear();
        }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        /// <summary>
        /// The encoding argument is ignored and UTF-8 is always used, unlike Unity, which escapes
        /// with the given encoding.
        /// </summary>
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            return WebUtility.UrlDecode(s);
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        /// <summary>
        /// The encoding is ignored here, so the value is always sent as UTF-8.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}

namespace UnityEngine.Networking
{
    // Only so that `using UnityEngine.Networking;` compiles; the game uses WWW.
    public class UnityWebRequest { }
}
