// Stand-in for Netcode for GameObjects' NetworkTransform (Unity.Netcode.Components). In one process
// every peer sees the same Transform, so there is nothing to send or interpolate: the component
// only keeps who may commit the transform (the server, or the owner when not server-authoritative).
using UnityEngine;

namespace Unity.Netcode.Components
{
    [DisallowMultipleComponent]
    public class NetworkTransform : NetworkBehaviour
    {
        public bool CanCommitToTransform { get; protected set; }

        public override void OnNetworkSpawn()
        {
            CanCommitToTransform = OnIsServerAuthoritative() ? IsServer : IsOwner;
        }

        protected virtual void Update() { }

        /// <summary>The transform is already shared in one process, so committing it sends nothing.</summary>
        protected void TryCommitTransformToServer(Transform transformToCommit, double dirtyTime) { }

        protected virtual bool OnIsServerAuthoritative() => true;
    }
}
