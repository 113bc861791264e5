// Stand-in for UnityEngine.Networking: UnityWebRequest sends the request for real through HttpClient.
// A request that cannot reach its host ends as a ConnectionError; an HTTP error status as a ProtocolError.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] data; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        /// <summary> While a request is in flight each frame gives it up to a frame's real time (1/60 s), as Unity's frames take real time. </summary>
        public override bool isDone { get => task.IsCompleted || ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1f / 60)); internal set { } }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage message;
        string contentType;

        public string url { get; }
        public int timeout;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            message = new HttpRequestMessage(new HttpMethod(method), url);
        }

        public void SetRequestHeader(string name, string value)
        {
            if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = value;
            else message.Headers.TryAddWithoutValidation(name, value);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            return new UnityWebRequestAsyncOperation { task = Send() };
        }

        async Task Send()
        {
            try
            {
                // A timeout of 0 caps the request at five minutes here, whereas in Unity 0 means
                // no timeout.
                using var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromMinutes(5));
                HttpResponseMessage response = await client.SendAsync(message, cts.Token);
                responseCode = (long)response.StatusCode;
                string body = await response.Content.ReadAsStringAsync();
                if (downloadHandler != null) downloadHandler.text = body;
                if (response.IsSuccessStatusCode) result = Result.Success;
                else
                {
                    result = Result.ProtocolError;
                    error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                result = Result.ConnectionError;
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
        }

        public void Dispose() => message.Dispose();
    }
}
