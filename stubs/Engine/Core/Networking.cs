// Stand-in for the engine: UnityEngine.Networking (UnityWebRequest over HttpClient) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<(string name, string value)> fields = new List<(string, string)>();
        internal readonly List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();
        public void AddField(string fieldName, string value) { fields.Add((fieldName, value)); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add((fieldName, contents, fileName, mimeType)); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { Success, ConnectionError, ProtocolError }
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        HttpContent content;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            // The form is always sent as multipart/form-data, even when it holds only text fields;
            // Unity sends a form without binary data as application/x-www-form-urlencoded.
            var body = new MultipartFormDataContent();
            foreach (var (name, value) in formData.fields) body.Add(new StringContent(value ?? ""), name);
            foreach (var (name, data, fileName, mimeType) in formData.files)
            {
                var part = new ByteArrayContent(data ?? new byte[0]);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
                body.Add(part, name, fileName ?? "file.dat");
            }
            return new UnityWebRequest(uri, "POST") { content = body };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            // The request runs on a thread-pool task and sets isDone from that thread, unlike
            // Unity, which reports completion on the main thread.
            Task.Run(async () =>
            {
                using var cts = new System.Threading.CancellationTokenSource();
                if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                try
                {
                    using var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = content };
                    using var response = await client.SendAsync(request, cts.Token);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = await response.Content.ReadAsByteArrayAsync(cts.Token);
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = cts.IsCancellationRequested ? "Request timeout" : e.Message;
                }
                isDone = true;
                op.isDone = true;
            });
            return op;
        }

        public void Dispose() { content?.Dispose(); }
    }
}
