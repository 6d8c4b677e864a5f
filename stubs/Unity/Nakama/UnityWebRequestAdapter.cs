// Stand-in for Nakama's Unity UnityWebRequestAdapter (namespace Nakama, from the Nakama Unity
// package): the HTTP adapter the game hands to `new Client(...)`. It hands every request on to the
// NakamaClient package's own HttpClient-based HttpRequestAdapter.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Nakama
{
    public class UnityWebRequestAdapter : IHttpAdapter
    {
        // Static, so Engine.Reset() drops it with the rest of the engine's global state.
        private static UnityWebRequestAdapter s_Instance;

        public static UnityWebRequestAdapter Instance => s_Instance ??= new UnityWebRequestAdapter();

        private readonly HttpRequestAdapter m_Inner = new HttpRequestAdapter(new HttpClient());

        public ILogger Logger
        {
            get => m_Inner.Logger;
            set => m_Inner.Logger = value;
        }

        public TransientExceptionDelegate TransientExceptionDelegate => m_Inner.TransientExceptionDelegate;

        public Task<string> SendAsync(string method, Uri uri, IDictionary<string, string> headers, byte[] body,
            int timeoutSec, CancellationToken? cancellationToken)
        {
            return m_Inner.SendAsync(method, uri, headers, body, timeoutSec, cancellationToken);
        }
    }
}
