using System.Collections.Generic;
using System.Globalization;
using Nakama;
using Nakama.TinyJson;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Eases the first ball in balls toward the latest position received with
/// OpCodes.VelocityAndPosition.
/// </summary>
public class BallNetworkRemoteSync : MonoBehaviour
{
    [SerializeField]
    public float LerpTime = 0.05f;
    List<GameObject> balls = new List<GameObject>();

    float lerpTimer;
    Vector3 lerpFromPosition;
    Vector3 lerpToPosition;
    float lerpRotation;
    bool lerpPosition;

    void Start()
    {
        AddBallsToList(gameObject);
        // The socket exists only once MultiplayerController has connected, so this subscribes when
        // the match is joined; removed in OnDestroy, so a destroyed object stops receiving state.
        MultiplayerController.Singleton.onLobbyReady.AddListener(match =>
            MultiplayerController.Singleton.NakamaConnection.Socket.ReceivedMatchState +=
                EnqueueOnReceivedMatchState);
    }

    /// <summary>
    /// Handlers may run off the main thread, so transforms are only changed from the dispatcher
    /// queue.
    /// </summary>
    void EnqueueOnReceivedMatchState(IMatchState matchState) {
        UnityMainThreadDispatcher.Instance().Enqueue(() => OnReceivedMatchState(matchState));
    }

    void OnReceivedMatchState(IMatchState matchState)
    {
        if(matchState.OpCode == OpCodes.VelocityAndPosition)
        {
            //Update the position of the remote players
            UpdateVelocityAndPositionFromState(matchState.State);
        }
    }

    void UpdateVelocityAndPositionFromState(byte[] state)
    {
        IDictionary<string, string> values = GetStateAsDictionary(state);
        // Only x and y come from the state; z is always 0. The numbers are written in the invariant
        // culture (MatchDataJson), so they are read in it too.
        Vector3 position = new Vector3(float.Parse(values["position.x"], CultureInfo.InvariantCulture), float.Parse(values["position.y"], CultureInfo.InvariantCulture), 0f);
        float rotation = float.Parse(values["localeuler.y"], CultureInfo.InvariantCulture);


        // Each new state restarts the ease from where the ball is now, not from the previous
        // target.
        lerpFromPosition = balls[0].transform.localPosition;
        lerpToPosition = position;
        lerpTimer = 0f;
        lerpPosition = true;

        lerpRotation = rotation;

    }
    IDictionary<string, string> GetStateAsDictionary(byte[] state)
    {
        return JsonParser.FromJson<Dictionary<string, string>>(System.Text.Encoding.UTF8.GetString(state));
    }

    void LateUpdate()
    {
        // With LerpTime 0.05 and 0.02 s frames the ball sits at 0%, 40% and 80% of the way, then
        // snaps to the target on the third frame.
        balls[0].transform.localPosition = Vector3.Lerp(lerpFromPosition, lerpToPosition, lerpTimer / LerpTime);
        lerpTimer += Time.deltaTime;

        if (lerpTimer >= LerpTime)
        {
            balls[0].transform.localPosition = lerpToPosition;
            lerpPosition = false;
        }

        // Only y rotation comes from the network; x and z keep their local values.
        balls[0].transform.localEulerAngles = new Vector3(balls[0].transform.localEulerAngles.x, lerpRotation, balls[0].transform.localEulerAngles.z);
    }

    private void AddBallsToList(GameObject ball)
    {
        balls.Add(ball);
    }

    private void OnDestroy()
    {
        if (MultiplayerController.Singleton != null)
        {
            MultiplayerController.Singleton.NakamaConnection.Socket.ReceivedMatchState -=
                EnqueueOnReceivedMatchState;
        }
    }
}
