// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP requests (System.Net.Http) for http(s)
// addresses, and file reads for file:// addresses and plain paths, run in the background; the request is
// done when the answer is in. As in Unity, error is null on success and names the failure otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient();
        private readonly string _url;
        private readonly string _method;
        private string _contentType;
        private volatile bool _isDone;
        private string _error;
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();

        public UnityWebRequest(string url, string method)
        {
            _url = url;
            _method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "GET");
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "POST");
            request.uploadHandler = new UploadHandlerRaw(formData.data);
            request._contentType = "application/x-www-form-urlencoded";
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get { return _isDone; } }

        public string error { get { return _isDone ? _error : null; } }

        public void SetRequestHeader(string name, string value)
        {
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase)) _contentType = value;
            else _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call starts another background run of the same request. Unity throws if a
            // request is sent a second time.
            Task.Run(Run);
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Run()
        {
            try
            {
                Uri uri;
                bool isHttp = Uri.TryCreate(_url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
                if (isHttp) await RunHttp(uri);
                else RunFile(uri != null && uri.IsFile ? uri.LocalPath : _url);
            }
            catch (HttpRequestException e)
            {
                _error = "Cannot connect to destination host (" + e.Message + ")";
            }
            catch (TaskCanceledException)
            {
                _error = "Request timeout";
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            _isDone = true;
        }

        private async Task RunHttp(Uri uri)
        {
            using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(_method), uri))
            {
                foreach (KeyValuePair<string, string> h in _headers) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (uploadHandler != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    if (_contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", _contentType);
                }
                using (HttpResponseMessage rsp = await _client.SendAsync(msg))
                {
                    byte[] body = await rsp.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null) downloadHandler.SetData(body);
                    if ((int)rsp.StatusCode >= 400) _error = "HTTP/1.1 " + (int)rsp.StatusCode + " " + rsp.ReasonPhrase;
                }
            }
        }

        private void RunFile(string path)
        {
            if (!File.Exists(path))
            {
                _error = "Cannot connect to destination host";
                return;
            }
            if (downloadHandler != null) downloadHandler.SetData(File.ReadAllBytes(path));
        }

        /// <summary>
        /// This only drops the handlers, and a run already started keeps going until isDone.
        /// Unity's Dispose also aborts a request still in progress.
        /// </summary>
        public void Dispose()
        {
            downloadHandler = null;
            uploadHandler = null;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class DownloadHandler
    {
        private byte[] _data;

        public byte[] data { get { return _data; } }

        public string text { get { return _data == null ? null : System.Text.Encoding.UTF8.GetString(_data); } }

        internal void SetData(byte[] data)
        {
            _data = data;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler
    {
        internal byte[] data { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
