// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET through HttpClient.
// SendWebRequest returns an AsyncOperation that a coroutine can yield on; it completes on the frame
// loop (the SynchronizationContext that was current when the request was sent) once the response
// has arrived or the request has failed. error is null on success and Unity's text otherwise:
// an unreachable host, a timeout or an HTTP error status are all errors.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static HttpClient s_Client;

        private UnityWebRequestAsyncOperation m_Operation;
        private CancellationTokenSource m_Cancel;
        private bool m_Aborted;

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }

        /// <summary>Seconds before the request is given up; 0 waits as long as it takes.</summary>
        public int timeout { get; set; }

        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }

        private static HttpClient Client => s_Client ??= new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its original operation has already been returned.");
            m_Operation = new UnityWebRequestAsyncOperation();
            m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            SynchronizationContext context = SynchronizationContext.Current;
            Send(url, m_Cancel.Token).ContinueWith(t =>
            {
                if (context != null) context.Post(_ => Finish(t.Result), null);
                else Finish(t.Result);
            }, TaskScheduler.Default);
            return m_Operation;
        }

        /// <summary>Gives up a request still in flight.</summary>
        public void Dispose()
        {
            if (m_Operation == null || isDone) return;
            m_Aborted = true;
            m_Cancel.Cancel();
        }

        private async Task<(Result result, long code, string error)> Send(string address, CancellationToken token)
        {
            if (!Uri.TryCreate(address, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return (Result.ConnectionError, 0, "Malformed URL");
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, uri);
                using HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token);
                // There is no download handler: the body is received and dropped, as Unity does.
                await response.Content.CopyToAsync(Stream.Null, token);
                int code = (int)response.StatusCode;
                if (code >= 400)
                    return (Result.ProtocolError, code, $"HTTP/{response.Version.Major}.{response.Version.Minor} {code} {response.ReasonPhrase}");
                return (Result.Success, code, null);
            }
            catch (OperationCanceledException)
            {
                return (Result.ConnectionError, 0, m_Aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                switch (e.HttpRequestError)
                {
                    case HttpRequestError.NameResolutionError: return (Result.ConnectionError, 0, "Cannot resolve destination host");
                    case HttpRequestError.ConnectionError: return (Result.ConnectionError, 0, "Cannot connect to destination host");
                    case HttpRequestError.SecureConnectionError: return (Result.ConnectionError, 0, "Unable to complete SSL connection");
                    default: return (Result.ConnectionError, 0, "Unknown Error");
                }
            }
        }

        private void Finish((Result result, long code, string error) outcome)
        {
            result = outcome.result;
            responseCode = outcome.code;
            error = outcome.error;
            isDone = true;
            m_Cancel.Dispose();
            m_Operation.Complete();
        }
    }

    /// <summary>The operation SendWebRequest returns; a coroutine waits on it until the request is done.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }
}
