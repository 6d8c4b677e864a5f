/*
 * Sends this client's ball actions to the other match members: each method serializes its
 * arguments through MatchDataJson and sends them under its own op code via the
 * MultiplayerController singleton.
 */
using Nakama;
using System;
using UnityEngine;
using Nakama.TinyJson;

[RequireComponent(typeof(BallManager))]
public class BallNetworkLocalSync : MonoBehaviour
{
    public void SendBallInput(int ballType, Vector3 startPos, float localRot, float targetPos, float time)
    {
        try
        {
            // SendMatchState drops the message without sending it while no match has been joined.
            MultiplayerController.Singleton.SendMatchState(OpCodes.BallInput,
                MatchDataJson.BallInput(ballType, startPos, localRot, targetPos, time));
        }
        catch (Exception e)
        {
            // The exception is logged and rethrown, so callers still see the failure.
            Console.WriteLine(e);
            throw;
        }
    }

    public void SendBallData(int ballType, int direction, int pairCount, int ballCount, int posType)
    {
        try
        {
            MultiplayerController.Singleton.SendMatchState(OpCodes.BallSpawn,
                MatchDataJson.BallSpawn(ballType, direction, pairCount, ballCount, posType));
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
    }
}
