/*
 * Holds a character's replicated state that everyone reads and only the owner writes: whether it
 * moves, where it last stopped and whether it is stunned, plus a server-side link to its
 * representer.
 */
using Unity.Netcode;
using UnityEngine;

public class NetworkPlayer : NetworkBehaviour
{
    public bool isLocalObj;
    public Range range;
    public NetworkVariable<Vector3> stopPosition = new NetworkVariable<Vector3>
        (writePerm: NetworkVariableWritePermission.Owner, value: new Vector3());

    public NetworkPlayerRepresenter playerRepresenter;

    public NetworkVariable<bool> isMoving = new NetworkVariable<bool>(false, NetworkVariableReadPermission.Everyone,
        NetworkVariableWritePermission.Owner);

    public NetworkVariable<bool> stun = new NetworkVariable<bool>(false,
        NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission.Owner);
}
