using Unity.Netcode;
using UnityEngine.Serialization;

public class HealthController : NetworkBehaviour
{
    public NetworkVariable<int> Lives = new NetworkVariable<int>();

    /// <summary>
    /// Starting lives, copied into Lives by the server on spawn.
    /// </summary>
    public int lives = 0;

    public override void OnNetworkSpawn()
    {
        // Lives is written by the server only; clients get its value.
        if (IsServer)
        {
            Lives.Value = lives;
        }
    }

    //Can sayısını sunucu ve istemciler üzerinden değiştirmek icin method
    public void UpdateClientLives()
    {
        // Sunucu kendi cani degisiyorsa o zaman bekleme yapmadan can degerini degistirecek
        if (NetworkManager.Singleton.IsServer)
        {
            lives -= 1;
            Lives.Value = lives;
        }
        else
        {
            // ServerRpc requires ownership by default, so only the owning client can lower its
            // lives.
            SubmitLiveUpdateServerRpc();
        }
    }

    /// <summary>
    /// Istemcinin ServerRpc üzerinden can sayisini degistiren method
    /// </summary>
    [ServerRpc]
    private void SubmitLiveUpdateServerRpc(ServerRpcParams rpcParams = default)
    {
        lives -= 1;
        Lives.Value = lives;
    }
}
