// Stands in for the Unity engine's WWWForm and UnityEngine.Networking; it is not the engine.
// Requests are sent for real with HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        public readonly byte[] data;
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandlerBuffer
    {
        public byte[] data = new byte[0];
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Until a request completes, result reads Success here, because this enum has no
        /// InProgress or DataProcessingError value, unlike Unity's.
        /// </summary>
        public enum Result { Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;

        public string url;
        public string method = "GET";
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;
        public bool disposeUploadHandlerOnDispose;
        public bool disposeDownloadHandlerOnDispose;
        public Result result;
        public string error;

        public bool isDone => operation != null && operation.isDone;
        /// <summary>
        /// Progress goes straight from 0 to 1 once done, unlike Unity, which reports fractions in
        /// between.
        /// </summary>
        public float uploadProgress => isDone ? 1f : 0f;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest { url = uri, method = "DELETE" };
        public static UnityWebRequest Post(string uri, string postData) => WithBody(uri, "POST", Encoding.UTF8.GetBytes(postData));
        public static UnityWebRequest Post(string uri, WWWForm formData) => WithBody(uri, "POST", formData.data);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => WithBody(uri, "PUT", bodyData);

        static UnityWebRequest WithBody(string uri, string method, byte[] body)
        {
            UnityWebRequest request = new UnityWebRequest { url = uri, method = method, uploadHandler = new UploadHandlerRaw(body), downloadHandler = new DownloadHandlerBuffer() };
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation { task = Task.Run(Send) };
            return operation;
        }

        void Send()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
                request.Content = new ByteArrayContent(uploadHandler.data);
            foreach (KeyValuePair<string, string> header in headers)
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                HttpResponseMessage response = client.Send(request);
                byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                if (downloadHandler != null)
                    downloadHandler.data = body;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode;
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        /// <summary>
        /// Frees nothing and ignores both dispose flags, unlike Unity, whose Dispose releases the
        /// native request and, when those flags are set, its handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
