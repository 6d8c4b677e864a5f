/*
 * Prepares a networked match once the lobby is ready. It builds a record for each player in
 * MultiplayerController's Players and sends each one a spawn index. The players are then frozen
 * and hidden while a coroutine sends repeated lobby-ready messages, and afterwards they are
 * released and LobbyReadyCompleted fires. It also handles deaths: the dead player's ID is sent and
 * the character blinks on the reborn layer before returning to the player layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayersDataManager : MonoBehaviour
{
    public static GamePlayersDataManager Singleton;

    public Action LobbyReadyCompleted;

    
    /// <summary>
    /// Filled in the iteration order of Players; a player's position in this list becomes its spawn
    /// index.
    /// </summary>
    private readonly List<GamePlayerData> _gamePlayerDatas = new List<GamePlayerData>();

    [SerializeField] private int initialHealth;
    [SerializeField, Header("Collision Layers")] private int PlayerLayer;
    [SerializeField] private int ColliderLayer;
    [SerializeField] private int RebornLayer;
    
    public List<Transform> spawnPositions;


    private void Awake()
    {
        Singleton = this;
    }

    private void Start()
    {
        // Relies on MultiplayerController.Singleton already existing; the matching RemoveListener
        // is in OnDisable.
        MultiplayerController.Singleton.onLobbyReady.AddListener(AtLobbyReady);
    }

    private void OnDisable()
    {
        MultiplayerController.Singleton.onLobbyReady.RemoveListener(AtLobbyReady);
    }

    /// <summary>
    /// The order matters: the records must exist before the spawn, freeze and hide loops run over
    /// them. With no await inside, the method runs to completion synchronously.
    /// </summary>
    private async void AtLobbyReady(Nakama.IMatch match)
    {
        SetPlayers();
        SetPlayerSpawnPos();
        SetPlayersMoveAble(false);
        SetPlayersVisible(false);
        StartCoroutine(SendGameInitializers());
    }

    /// <summary>
    /// Sends lobby ready five times, 2 s apart, with an extra 1.6 s after the fourth send: 10 s +
    /// 1.6 s = 11.6 s before the players are released and shown and LobbyReadyCompleted fires.
    /// </summary>
    private IEnumerator SendGameInitializers()
    {
        for(int i = 0; i < 5; i++)
        {
            MultiplayerController.Singleton.SendMatchState(OpCodes.LobbyReady,
                MatchDataJson.LobbyReady(i));
            yield return new WaitForSecondsRealtime(2f);
            if(i == 3) { yield return new WaitForSecondsRealtime(1.6f); }
            Debug.Log($"Sent message {i} {Time.time}");
        }
        
        SetPlayersMoveAble(true);
        SetPlayersVisible(true);
        LobbyReadyCompleted?.Invoke();
    }

    private void SetPlayers()
    {
        foreach (KeyValuePair<string, GameObject> keyValuePair in MultiplayerController.Singleton.Players)
        {
            var gamePlayerData = new GamePlayerData(keyValuePair.Key, keyValuePair.Value);
            _gamePlayerDatas.Add(gamePlayerData);
        }
    }

    private void SetPlayerSpawnPos()
    {
        // Sends one SpawnPosition message per player, with the list index as its slot: the first
        // player gets 0, the second 1.
        for(int i = 0; i < _gamePlayerDatas.Count; i++)
        {
            MultiplayerController.Singleton.SendMatchState(OpCodes.SpawnPosition,
                MatchDataJson.SpawnPosition(_gamePlayerDatas[i].PlayerID, i));
        }
    }

    private void SetPlayersMoveAble(bool moveAble)
    {
        foreach (GamePlayerData gamePlayerData in _gamePlayerDatas)
        {
            // Child 0 is the character body. Kinematic stops physics from moving it while it
            // waits, and Dynamic hands it back to physics.
            gamePlayerData.PlayerGameObject.transform.GetChild(0).GetComponent<Rigidbody2D>().bodyType = moveAble ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
        }
    }
    
    private void SetPlayersVisible(bool visible)
    {
        foreach (GamePlayerData gamePlayerData in _gamePlayerDatas)
        {
            gamePlayerData.PlayerGameObject.transform.GetChild(0).GetComponent<Renderer>().enabled = visible;
        }
    }

    public void SetPlayersHealth(GameObject character)
    {
        // The character sits under the player object that carries PlayerNetworkRemoteSync. If that
        // object is not in Players, the Died message carries an empty ID.
        var player = character.GetComponentInParent<PlayerNetworkRemoteSync>().gameObject;
        var playerID = GetPlayerID(player);
        MultiplayerController.Singleton.SendMatchState(OpCodes.Died, MatchDataJson.Died(playerID));
        var characterRenderer = character.GetComponent<Renderer>();
        StartCoroutine(Reborn(character, characterRenderer));
    }

    private IEnumerator Reborn(GameObject character, Renderer characterRenderer)
    {
        // Starting from a visible renderer, the character is hidden for 2 s and then shown for 2
        // s. After 4 s of scaled time its layer goes back to the player layer.
        SetIgnoreCollision(character, true);   
        for(var i = 0; i < 2; i++)
        {
            characterRenderer.enabled = !characterRenderer.enabled;
            yield return new WaitForSeconds(2f);
        }
        SetIgnoreCollision(character, false);
    }

    private void SetIgnoreCollision(GameObject character, bool ignore)
    {
        // These layer indices need to match GamePhysicsManager's, so that the reborn layer ignores
        // colliders and players.
        character.layer = ignore ? RebornLayer : PlayerLayer;
    }

    private string GetPlayerID(GameObject player)
    {
        // Compares object references and returns the first key whose value is this exact
        // GameObject.
        foreach (KeyValuePair<string, GameObject> keyValuePair in MultiplayerController.Singleton.Players)
        {
            if(keyValuePair.Value == player)
            {
                return keyValuePair.Key;
            }
        }

        return "";
    }

}
