/*
 * Sets up the players for a networked match on start. Every instance subscribes to the goal event,
 * but only the server collects each connected client's player object and gives it a random stop
 * position. The server also flags a bot game when at most one client is connected, then sets
 * canResetPos, which SettingManager reads and toggles. RespawnServerRpc checks that networking is
 * listening and, on the server or host, that canResetPos is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Events;

public class PositionManager : NetworkBehaviour
{
    [SerializeField] private List<GameObject> _players = new List<GameObject>();
    public float[] range = new float[2];
    [HideInInspector] public bool canResetPos;
    private void Start()
    {
        // Subscribed before the server check, so clients register the goal handler too.
        ScoreManager.OnGoal.AddListener(RespawnServerRpc);
        if (!IsServer) return;
        foreach (var client in NetworkManager.Singleton.ConnectedClientsList)
        {
            _players.Add(client.PlayerObject.GetComponent<NetworkPlayerRepresenter>().playerGameObject);
        }
        foreach (var player in _players)
        {
            // X is random in -1..1 and Y is fixed at -5; Z keeps the player's current depth.
            Vector3 pos = new Vector3(UnityEngine.Random.Range(-1f, 1f),-5 ,player.transform.position.z);
            player.GetComponent<NetworkPlayer>().stopPosition.Value = pos;
        }
        // One connected client (the host alone) or none counts as a bot game.
        GameManager.instance.isBotGame = NetworkManager.Singleton.ConnectedClientsList.Count <= 1;

        canResetPos = true;
    }

    [ServerRpc(RequireOwnership = false)]
    private void RespawnServerRpc(int side)
    {
        if (NetworkManager == null) return;
        if (!NetworkManager.IsListening) return;
        if (NetworkManager.IsServer || NetworkManager.IsHost)
        {
            if(!canResetPos) return;
        }
    }


    IEnumerator ReadyToStart()
    {
        yield return new WaitForSeconds(1);
        GameManager.instance.pause = false;
    }
}
