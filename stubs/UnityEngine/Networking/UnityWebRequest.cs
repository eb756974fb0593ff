// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine stand-in): HTTP over HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary> HTTP 请求 </summary>
    public sealed class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here times out after 10 seconds; Unity's timeout defaults to none.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly HttpRequestMessage _message;
        private Task _task;

        private UnityWebRequest(HttpMethod method, string uri)
        {
            _message = new HttpRequestMessage(method, uri);
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public string error { get; private set; }

        public bool isDone => _task != null && _task.IsCompleted;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(HttpMethod.Get, uri);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = new UnityWebRequest(HttpMethod.Post, uri);
            request._message.Content = new FormUrlEncodedContent(formData.Fields);
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(value)) throw new ArgumentException("Cannot set a request header with a null or empty value");
            _message.Headers.TryAddWithoutValidation(name, value);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _task = Send();
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            try
            {
                using (HttpResponseMessage response = await _client.SendAsync(_message).ConfigureAwait(false))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                    }
                }
            }
            catch (Exception)
            {
                // Every failure, a timeout included, gets this one message here, whereas Unity
                // reports timeouts and unresolved hosts with their own messages.
                error = "Cannot connect to destination host";
            }
        }

        internal void WaitUntilDone()
        {
            _task?.Wait();
        }

        /// <summary> 释放请求 </summary>
        public void Dispose()
        {
            _message.Dispose();
        }
    }
}
