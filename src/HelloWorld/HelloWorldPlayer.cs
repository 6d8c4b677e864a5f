/*
 * A networked player whose position is held in a server-written NetworkVariable. The owner submits
 * its position once on spawn, writing directly when it is the server or going through a ServerRpc
 * otherwise. Every instance copies that variable into its transform each frame.
 */
using Unity.Netcode;
using UnityEngine;

namespace HelloWorld
{
    public class HelloWorldPlayer : NetworkBehaviour
    {
        public NetworkVariable<Vector3> Position = new NetworkVariable<Vector3>();

        public override void OnNetworkSpawn()
        {
            if (IsOwner)
            {
                Sent();
            }
        }

        public void Sent()
        {
            if (NetworkManager.Singleton.IsServer)
            {
                Position.Value = transform.position;
            }
            else
            {
                SubmitPositionRequestServerRpc(transform.position);
            }
        }

        [ServerRpc]
        void SubmitPositionRequestServerRpc(Vector3 position, ServerRpcParams rpcParams = default)
        {
            // The calling client's own position, sent with the request.
            Position.Value = position;
        }

        void Update()
        {
            // The local transform is overwritten each frame, so any local movement not sent
            // through Sent is replaced by the last synced value.
            transform.position = Position.Value;
        }
    }
}
