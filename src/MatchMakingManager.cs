/*
 * Serializable match-making data: one player's name, and a wrapper holding an array of them so the
 * whole list serializes as a single object.
 */
using System;
using Unity.Services.Lobbies;
using Unity.Services.Lobbies.Models;
using Unity.Services.Relay;
using Unity.Services.Authentication;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using Unity.Services.Relay.Models;
using Random = System.Random;
using UnityEngine;

[Serializable]
public class MatchMakingPlayerData
{
    public string PlayerName;
}

[Serializable]
public class MatchMakingPlayerDataWrapper
{
    public MatchMakingPlayerData[] Data;
}
