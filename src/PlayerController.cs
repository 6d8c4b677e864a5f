/*
 * Places a networked player at a random spot on a horizontal line, with the server as the only
 * writer of the shared position. The owner requests a move when spawned. The server applies the
 * move directly and clients ask through a server RPC, and every peer copies the shared value into
 * its transform each frame.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerController : NetworkBehaviour
{
    public NetworkVariable<Vector3> Position = new NetworkVariable<Vector3>();

    public override void OnNetworkSpawn()
    {
        if (IsOwner)
        {
            Move();
        }
    }

    public void Move()
    {
        if (NetworkManager.Singleton.IsServer)
        {
            var randomPosition = GetRandomPositionOnPlane();
            transform.position = randomPosition;
            Position.Value = randomPosition;
        }
        else
        {
            SubmitPositionRequestServerRpc();
        }
    }

    [ServerRpc]
    void SubmitPositionRequestServerRpc(ServerRpcParams rpcParams = default)
    {
        Position.Value = GetRandomPositionOnPlane();
    }

    static Vector3 GetRandomPositionOnPlane()
    {
        // x lies in -5..5, y is fixed at -4.2 and z is 0.
        return new Vector3(UnityEngine.Random.Range(-5f, 5f), -4.2f,  0);
    }

    void Update()
    {
        transform.position = Position.Value;
    }
}
