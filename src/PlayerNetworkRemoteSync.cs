using UnityEngine;

/// <summary>
/// Sits on the root of a remote player's object and tells which match and session it mirrors;
/// the match messages about that player (e.g. died) name it by this session id.
/// </summary>
public class PlayerNetworkRemoteSync : MonoBehaviour
{
    public RemotePlayerNetworkData NetworkData;
}
