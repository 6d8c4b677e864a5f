/*
 * Gets a Unity Relay allocation and hands its server address, port, allocation id, key and
 * connection data to the scene's UnityTransport. The host path also fetches a join code to share,
 * and the client path joins with that code. Both first initialise Unity Services and sign in
 * anonymously if nobody is signed in yet, so neither needs an earlier setup call.
 */
using System.Threading.Tasks;
using Unity.Netcode.Transports.UTP;
using Unity.Services.Authentication;
using Unity.Services.Core;
using Unity.Services.Relay;
using Unity.Services.Relay.Models;
using UnityEngine;

/// <summary>
/// Sets up a Unity Relay allocation for the host, or joins one by its join code for a client, and
/// points the Unity Transport at it before Netcode starts.
/// </summary>
public class RelayManager : NetworkSingleton<RelayManager>
{
    [SerializeField] private bool relayEnabled = true;
    [SerializeField] private int maxConnections = 2;

    public bool IsRelayEnabled => relayEnabled && Transport != null;

    /// <summary>
    /// Searched for on every read and not cached, so it is null whenever the scene holds no
    /// UnityTransport.
    /// </summary>
    private UnityTransport Transport => FindObjectOfType<UnityTransport>();

    public async Task<RelayHostData> SetupRelay()
    {
        await Authenticate();

        Allocation allocation = await RelayService.Instance.CreateAllocationAsync(maxConnections);

        RelayHostData relayHostData = new RelayHostData
        {
            IPV4Address = allocation.RelayServer.IpV4,
            Port = (ushort)allocation.RelayServer.Port,
            AllocationID = allocation.AllocationId,
            allocationIdBytes = allocation.AllocationIdBytes,
            ConnectionData = allocation.ConnectionData,
            Key = allocation.Key
        };

        // The join code can be requested only after the allocation exists, because it is looked up
        // by the allocation id.
        relayHostData.JoinCode = await RelayService.Instance.GetJoinCodeAsync(relayHostData.AllocationID);

        Transport.SetHostRelayData(relayHostData.IPV4Address, relayHostData.Port, relayHostData.allocationIdBytes,
            relayHostData.Key, relayHostData.ConnectionData);

        Debug.Log("Relay join code: " + relayHostData.JoinCode);
        return relayHostData;
    }

    public async Task<RelayJoinData> JoinRelay(string joinCode)
    {
        await Authenticate();

        JoinAllocation allocation = await RelayService.Instance.JoinAllocationAsync(joinCode);

        RelayJoinData relayJoinData = new RelayJoinData
        {
            JoinCode = joinCode,
            IPV4Address = allocation.RelayServer.IpV4,
            Port = (ushort)allocation.RelayServer.Port,
            AllocationID = allocation.AllocationId,
            allocationIdBytes = allocation.AllocationIdBytes,
            ConnectionData = allocation.ConnectionData,
            HostConnectionData = allocation.HostConnectionData,
            Key = allocation.Key
        };

        // Unlike the host, a client also passes the host's connection data, which the relay
        // returns with the joined allocation.
        Transport.SetClientRelayData(relayJoinData.IPV4Address, relayJoinData.Port, relayJoinData.allocationIdBytes,
            relayJoinData.Key, relayJoinData.ConnectionData, relayJoinData.HostConnectionData);

        return relayJoinData;
    }

    private static async Task Authenticate()
    {
        await UnityServices.InitializeAsync();
        // A sign-in from an earlier call is reused, so a second SetupRelay or JoinRelay skips it.
        if (!AuthenticationService.Instance.IsSignedIn)
            await AuthenticationService.Instance.SignInAnonymouslyAsync();
    }
}
