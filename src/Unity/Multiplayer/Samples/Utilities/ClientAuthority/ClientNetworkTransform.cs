using Unity.Netcode;
using Unity.Netcode.Components;
using UnityEngine;

namespace Unity.Multiplayer.Samples.Utilities.ClientAuthority
{
    [DisallowMultipleComponent]
    public class ClientNetworkTransform : NetworkTransform
    {
        /// <summary>
        /// Used to determine who can write to this transform. Owner client only.
        /// This imposes state to the server. This is putting trust on your clients. Make sure no security-sensitive features use this transform.
        /// </summary>
        public override void OnNetworkSpawn()
        {
            base.OnNetworkSpawn();
            // Only the owner writes this transform; everyone else follows the synced state.
            CanCommitToTransform = IsOwner;
        }

        protected override void Update()
        {
            // Checked again every frame because ownership can change after spawn.
            CanCommitToTransform = IsOwner;
            base.Update();
            // Sends only while connected or listening, so nothing is committed before the network
            // starts or after it shuts down.
            if (NetworkManager.Singleton != null && (NetworkManager.Singleton.IsConnectedClient || NetworkManager.Singleton.IsListening))
            {
                if (CanCommitToTransform)
                {
                    TryCommitTransformToServer(transform, NetworkManager.LocalTime.Time);
                }
            }
        }

        /// <summary>
        /// Used to switch from server authoritative to owner authoritative
        /// </summary>
        protected override bool OnIsServerAuthoritative()
        {
            return false;
        }
    }
}
