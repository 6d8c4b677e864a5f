using Unity.Netcode;
using UnityEngine;

namespace HelloWorld
{
    public class HelloWorldPlayer : NetworkBehaviour
    {
        public NetworkVariable<Vector3> Position = new NetworkVariable<Vector3>();

        public override void OnNetworkSpawn()
        {
            // Only the owner sends its start position.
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
                SubmitPositionRequestServerRpc();
            }
        }

        [ServerRpc]
        void SubmitPositionRequestServerRpc(ServerRpcParams rpcParams = default)
        {
            // Uses the server's own local player, not the one that made the call, so the stored
            // position is the host's.
            Position.Value = NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().transform.position;
        }

        void Update()
        {
            // Every frame the transform is overwritten from the networked value, so local moves
            // made elsewhere are undone.
            transform.position = Position.Value;
        }
    }
}
