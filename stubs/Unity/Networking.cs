// Stands in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW: real HTTP through System.Net.Http,
// answers handed to the player loop.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One shared client; every answer lands on the player loop, and the next frame waits for it.
    internal static class Web
    {
        /// <summary>
        /// Each request gives up after 30 seconds; a UnityWebRequest has no timeout unless its
        /// timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

        // done(responseCode, reason, body, networkError) runs on the loop.
        internal static void Get(string url, Action<long, string, byte[], string> done)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Player.Post(() => done(0, null, null, "Cannot resolve destination host"));
                return;
            }
            Player.Track(Task.Run(async () =>
            {
                long code = 0;
                string reason = null, error = null;
                byte[] body = null;
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        code = (long)response.StatusCode;
                        reason = response.ReasonPhrase;
                        body = await response.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e)
                {
                    error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
                }
                Player.Post(() => done(code, reason, body, error));
            }));
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() };

        /// <summary>
        /// A second call sends the request again; Unity throws InvalidOperationException for a
        /// request that was already sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Web.Get(url, (code, reason, body, networkError) =>
            {
                responseCode = code;
                isNetworkError = networkError != null;
                error = networkError ?? (code >= 400 ? "HTTP/1.1 " + code + " " + reason : null);
                if (downloadHandler != null) downloadHandler.data = body;
                isDone = true;
                operation.isDone = true;
            });
            return operation;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            Networking.Web.Get(url, (code, reason, body, networkError) =>
            {
                bytes = body ?? new byte[0];
                error = networkError ?? (code >= 400 ? code + " " + reason : null);
                isDone = true;
            });
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !isDone;

        // A new texture of the answer; an 8x8 blank one when the answer is no image.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { }
    }
}
