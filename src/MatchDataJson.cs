/*
 * Builds one JSON object string for each match message. Each method fills a Dictionary<string,
 * string> and serialises it with TinyJson's ToJson, so every value arrives as a JSON string,
 * numbers and flags included. For example, LobbyReady(2) gives {"step":"2"}.
 */
using System.Collections.Generic;
using System.Globalization;
using Nakama.TinyJson;
using UnityEngine;

/// <summary>
/// Builds the JSON payloads of the Nakama match states, one builder per message; every value is
/// written as a string, the form BallNetworkRemoteSync reads back.
/// </summary>
public static class MatchDataJson
{
    public static string ServerID(string sessionId)
    {
        return new Dictionary<string, string>
        {
            { "sessionId", sessionId }
        }.ToJson();
    }

    public static string LobbyReady(int step)
    {
        return new Dictionary<string, string>
        {
            { "step", step.ToString() }
        }.ToJson();
    }

    public static string SpawnPosition(string playerId, int index)
    {
        return new Dictionary<string, string>
        {
            { "playerId", playerId },
            { "spawnIndex", index.ToString() }
        }.ToJson();
    }

    public static string Died(string playerId)
    {
        return new Dictionary<string, string>
        {
            { "playerId", playerId }
        }.ToJson();
    }

    public static string GameTime(int remainingTime)
    {
        return new Dictionary<string, string>
        {
            { "remainingTime", remainingTime.ToString() }
        }.ToJson();
    }

    /// <summary>
    /// bool.ToString yields "True" or "False", capitalised, so readers get that text rather than a
    /// JSON boolean.
    /// </summary>
    public static string GameEnd(bool isEnded)
    {
        return new Dictionary<string, string>
        {
            { "gameEnd", isEnded.ToString() }
        }.ToJson();
    }

    public static string MapSelection(int map)
    {
        return new Dictionary<string, string>
        {
            { "map", map.ToString() }
        }.ToJson();
    }

    /// <summary>
    /// Only x and y of startPos are sent. Floats use the invariant culture, so (1.5, -2, 0) becomes
    /// "1.5" and "-2" with a dot as the separator in any locale. Keys such as position.x are flat
    /// names, not nested objects.
    /// </summary>
    public static string BallInput(int ballType, Vector3 startPos, float localRot, float targetPos, float time)
    {
        return new Dictionary<string, string>
        {
            { "ballType", ballType.ToString() },
            { "position.x", startPos.x.ToString(CultureInfo.InvariantCulture) },
            { "position.y", startPos.y.ToString(CultureInfo.InvariantCulture) },
            { "localeuler.y", localRot.ToString(CultureInfo.InvariantCulture) },
            { "targetPos", targetPos.ToString(CultureInfo.InvariantCulture) },
            { "time", time.ToString(CultureInfo.InvariantCulture) }
        }.ToJson();
    }

    /// <summary>
    /// All five spawn parameters are integers written with ToString, so BallSpawn(1, -1, 2, 4, 0)
    /// gives direction "-1" and ballCount "4".
    /// </summary>
    public static string BallSpawn(int ballType, int direction, int pairCount, int ballCount, int posType)
    {
        return new Dictionary<string, string>
        {
            { "ballType", ballType.ToString() },
            { "direction", direction.ToString() },
            { "pairCount", pairCount.ToString() },
            { "ballCount", ballCount.ToString() },
            { "posType", posType.ToString() }
        }.ToJson();
    }
}
