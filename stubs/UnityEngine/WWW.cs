// Part of the stand-in for the Unity engine: WWW and WWWForm as real HTTP through one shared HttpClient.
// Set WWW_BASE_URL (read per request) to send every request to that base with the original path and query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        internal List<KeyValuePair<string, string>> Snapshot() { return new List<KeyValuePair<string, string>>(fields); }
    }

    // The request starts in the constructor and is registered in Engine.PendingRequests; a frame waits for it.
    // A failure sets only error (nothing is logged); text and bytes stay empty.
    public class WWW : IDisposable, IDoneYield
    {
        static readonly HttpClient Client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task request;
        byte[] data = Array.Empty<byte>();
        string failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            var fields = form == null ? null : form.Snapshot();
            request = Task.Run(() => Fetch(url, fields, cancel.Token));
            Engine.PendingRequests.Add(request);
        }

        public bool isDone { get { return request.IsCompleted; } }
        bool IDoneYield.IsDoneForCoroutine { get { return isDone; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? data : Array.Empty<byte>(); } }

        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0; // UTF-8 byte order mark
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // A new texture on each call, as in Unity.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex != null) tex.LoadImage(bytes);
        }

        public void Dispose()
        {
            if (!request.IsCompleted) cancel.Cancel();
        }

        async Task Fetch(string original, List<KeyValuePair<string, string>> fields, CancellationToken token)
        {
            try
            {
                var target = Target(original);
                if (target.IsFile)
                {
                    data = await File.ReadAllBytesAsync(target.LocalPath, token);
                    return;
                }
                using var message = new HttpRequestMessage(fields == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (fields != null) message.Content = new FormUrlEncodedContent(fields);
                using var response = await Client.SendAsync(message, token);
                var body = await response.Content.ReadAsByteArrayAsync(token);
                if (!response.IsSuccessStatusCode)
                {
                    failure = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
                    return;
                }
                data = body;
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                failure = "Request aborted";
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        // Applies WWW_BASE_URL: http://host.example/a/b.php?x=1 -> $WWW_BASE_URL/a/b.php?x=1.
        static Uri Target(string original)
        {
            var uri = new Uri(original, UriKind.Absolute);
            var baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            // Unity always requests the URL as given, but here an http or https URL is rewritten
            // onto WWW_BASE_URL whenever that variable is set; other schemes, such as file, and an
            // unset or empty variable keep the original URL.
            if (string.IsNullOrEmpty(baseUrl) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return uri;
            return new Uri(baseUrl.TrimEnd('/') + uri.PathAndQuery, UriKind.Absolute);
        }
    }
}
