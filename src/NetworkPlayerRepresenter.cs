/*
 * Acts as each client's player object: on spawn its owner asks the server to check readiness, and
 * it later holds the character the server creates for it.
 */
using Unity.Netcode;
using UnityEngine;

public class NetworkPlayerRepresenter : NetworkBehaviour
{
    public NetworkVariable<NetworkVariables.NetworkString> playerSkin = new NetworkVariable<NetworkVariables.NetworkString>(writePerm: NetworkVariableWritePermission.Owner);
    public GameObject playerGameObject; 

    public override void OnNetworkSpawn()
    {
        StartMultiPlayerGameServerRpc();
    }

    [ServerRpc]
    private void StartMultiPlayerGameServerRpc(ServerRpcParams rpcParams = default)
    {
        NetworkCanvasManager.Instance.CheckPlayerReadyUp();
    }
}
