// Stand-in for Unity Gaming Services core (Unity.Services.Core): UnityServices.InitializeAsync.
// The services here live in memory in this process; nothing is sent anywhere.
using System.Threading.Tasks;

namespace Unity.Services.Core
{
    public static class UnityServices
    {
        /// <summary>Completes at once; calling it again after it has completed does nothing, as in Unity.</summary>
        public static Task InitializeAsync() => Task.CompletedTask;
    }
}
