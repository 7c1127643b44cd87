// Stand-in for Unity (UnityEngine.Networking: UnityWebRequest, UnityWebRequestAssetBundle, DownloadHandler(Buffer,
// AssetBundle), UploadHandler(Raw)): real HTTP with HttpClient (file:// URLs read the file). SendWebRequest starts it and
// returns an AsyncOperation that is done when the response has been read; inProgress counts the requests not answered yet.
// A downloaded asset bundle file is a plain list of its asset names, one a line; the AssetBundle holds them (blank assets
// of the type asked for). `redirects` stands for the name lookup: a host's requests go to another "host:port" (the game
// data's CDN to the server stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient();
        public static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        volatile bool done;
        static int running;

        public static int inProgress => running;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone => done;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => done ? 1 : 0;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public AsyncOperation Send() => SendWebRequest();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation(this);
            System.Threading.Interlocked.Increment(ref running);
            Task.Run(async () =>
            {
                try
                {
                    byte[] body;
                    Uri uri = new Uri(url);
                    if (redirects.TryGetValue(uri.Host, out var to)) uri = new UriBuilder(uri) { Host = new Uri("http://" + to).Host, Port = new Uri("http://" + to).Port }.Uri;
                    if (uri.IsFile) { body = await File.ReadAllBytesAsync(uri.LocalPath); responseCode = 200; }
                    else
                    {
                        var message = new HttpRequestMessage(new HttpMethod(method), uri);
                        if (uploadHandler != null)
                        {
                            message.Content = new ByteArrayContent(uploadHandler.data);
                            message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                        }
                        foreach (var h in headers)
                            if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                            {
                                message.Content.Headers.Remove(h.Key);
                                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        HttpResponseMessage response = await client.SendAsync(message);
                        responseCode = (long)response.StatusCode;
                        body = await response.Content.ReadAsByteArrayAsync();
                        if (responseCode >= 400) { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase; }
                    }
                    downloadHandler?.Receive(url, body);
                    if (result == Result.InProgress) result = Result.Success;
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e.InnerException?.Message ?? e.Message;
                }
                done = true;
                op.Finish();
                System.Threading.Interlocked.Decrement(ref running);
            });
            return op;
        }

        public void Dispose() => downloadHandler = null;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) =>
            new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null);
    }

    public abstract class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Receive(string url, byte[] body) => data = body;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { }
        public AssetBundle assetBundle { get; private set; }
        internal override void Receive(string url, byte[] body)
        {
            base.Receive(url, body);
            assetBundle = new AssetBundle { name = Path.GetFileName(new Uri(url).LocalPath) };
            foreach (var line in Encoding.UTF8.GetString(body).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                assetBundle.assets[line] = null;
        }
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; } = "application/octet-stream";
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
