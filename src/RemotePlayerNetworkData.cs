/*
 * Identifies which match and user a remote player object represents.
 */
using Nakama;

public class RemotePlayerNetworkData
{
    public string MatchId;
    public IUserPresence User;
}
