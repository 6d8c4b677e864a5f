// Stand-in for the Nakama Unity package's IClient.NewSocket() extension (namespace Nakama): in
// Unity it picks a socket adapter for the platform; here it hands on to the NakamaClient
// package's own Socket.From(client), which uses the package's default WebSocket adapter.
namespace Nakama
{
    public static class ClientExtensions
    {
        public static ISocket NewSocket(this IClient client)
        {
            return Socket.From(client);
        }
    }
}
