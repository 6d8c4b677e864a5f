// Stand-in for Unity Authentication (Unity.Services.Authentication): anonymous sign-in gives this
// process one player id, kept in memory. A second sign-in while signed in is refused, as the real
// service refuses it (the player is already signed in).
using System;
using System.Threading.Tasks;

namespace Unity.Services.Authentication
{
    public interface IAuthenticationService
    {
        bool IsSignedIn { get; }
        string PlayerId { get; }
        Task SignInAnonymouslyAsync();
    }

    public static class AuthenticationService
    {
        private static IAuthenticationService s_Instance;

        public static IAuthenticationService Instance => s_Instance ??= new InMemoryAuthentication();
    }

    internal sealed class InMemoryAuthentication : IAuthenticationService
    {
        private string m_PlayerId;

        public bool IsSignedIn => m_PlayerId != null;

        public string PlayerId => m_PlayerId;

        public Task SignInAnonymouslyAsync()
        {
            if (IsSignedIn)
                return Task.FromException(new AuthenticationException("Invalid state for this operation. The player is already signed in."));
            m_PlayerId = Guid.NewGuid().ToString("N");
            return Task.CompletedTask;
        }
    }

    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message) { }
    }
}
