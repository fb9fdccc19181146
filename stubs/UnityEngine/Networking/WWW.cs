// Stand-in for Unity's WWW: a real HTTP(S) request (or a file read) that runs in the background; `yield return www` waits for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        // One client for all requests. Cookies are not kept (the game sends its own Cookie header if it wants one).
        static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            UseCookies = false,
            AutomaticDecompression = DecompressionMethods.All,
        });

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        volatile float fraction;
        byte[] body = new byte[0];
        string failure;
        Dictionary<string, string> received = new Dictionary<string, string>();
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }

        /// <summary>POST with the form's fields; a null form makes a GET.</summary>
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }

        /// <summary>POST when postData is given, else GET; headers are sent as given.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (!url.Contains("://") || url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                ReadFile();
            else
                Task.Run(() => Send(postData, headers));
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads anew, unlike Unity,
        /// which keeps the bundle in its cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : fraction; } }
        public override bool keepWaiting { get { return !done; } }

        /// <summary>Null on success; "404 Not Found" style on an HTTP error status; the exception message on a failed connection.</summary>
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? body : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

        /// <summary>Header names upper-case, plus "STATUS" holding the status line, e.g. "HTTP/1.1 200 OK".</summary>
        public Dictionary<string, string> responseHeaders { get { return done ? received : new Dictionary<string, string>(); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!done) return null;
                if (bundle == null && failure == null) bundle = AssetBundle.FromBytes(body, Path.GetFileName(url.Split('?')[0]));
                return bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(0, 0);
                if (done) t.LoadImage(body);
                return t;
            }
        }

        /// <summary>
        /// This stub always gives an empty clip, whatever was downloaded, unlike Unity, which
        /// decodes the body into the clip.
        /// </summary>
        public AudioClip audioClip { get { return new AudioClip(); } }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }

        void ReadFile()
        {
            string path = url.Contains("://") ? new Uri(url).LocalPath : url;
            try
            {
                body = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                failure = "Couldn't open file " + path;
            }
            done = true;
        }

        async Task Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    var heads = new Dictionary<string, string>();
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        heads[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    string status = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
                    heads["STATUS"] = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + status;
                    long total = response.Content.Headers.ContentLength ?? -1;
                    var buffer = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        var chunk = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            if (total > 0) fraction = Math.Min(0.99f, (float)buffer.Length / total);
                        }
                    }
                    body = buffer.ToArray();
                    received = heads;
                    if ((int)response.StatusCode >= 400) failure = status;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }
    }
}
