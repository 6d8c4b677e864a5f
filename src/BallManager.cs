/*
 * Spawns waves of ball groups that slide horizontally across the field and chains them into a
 * repeating cycle. StartMove fires when the lobby is ready and raises onStartMovement, whose
 * MoveBalls listener picks a random direction and group count. MoveBalls builds parent objects
 * holding two or three clones each, tweens them with DOTween and reports the wave to
 * BallNetworkLocalSync. BallsMooving then waits and raises onStartMovement again, so waves repeat
 * until StopBalls removes the listener. SpeedUp changes the prefab and crossing time used by later
 * waves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class BallManager : MonoBehaviour
{
    [Header("Ball Properties")]
    public GameObject ball;

    public GameObject fireBall;
    public GameObject windBall;

    [Tooltip("Ball size in scale")]
    public float ballSize;
    public float ballOffset;

    public float ballFloor;
    public float ballCeil;

    /// <summary>
    /// Last type from GetRandomBallType; SpeedUp never repeats it, and each wave report sends it.
    /// </summary>
    private BallTypes prevBall;

    [Header("Ball Movement")]
    public float min;
    public float max;

    /// <summary>
    /// Tween duration in seconds, also each clone's LifeHandler lifetime and the basis for timing
    /// the next wave.
    /// </summary>
    public float time;
    public float spawntime;

    private float startTime;
    private int counter;

    private UnityEvent onStartMovement = new UnityEvent();
    private UnityEvent onStopMovement = new UnityEvent();
    private UnityEvent onPauseMovement = new UnityEvent();

    /// <summary>
    /// Collects every clone; the tween callbacks remove from a local list of the same name, not
    /// from this field.
    /// </summary>
    private List<GameObject> balls = new List<GameObject>();

    private GameObject spawnedBall;

    private BallNetworkLocalSync _localSync;

    private Vector3 ballPosition = Vector3.zero;
    private ballPositionTypes _ballPositionType = ballPositionTypes.horizontal;
    private int OneDirballCount = 2;
    public PhysicsMaterial2D[] bouncinessMaterial;


    private void Awake()
    {
        spawnedBall = ball;
        _localSync = GetComponent<BallNetworkLocalSync>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void MoveBalls()
    {
        Debug.Log(counter);

        counter++;

        ballDirection direction = GetRandomDirection();
        // cross always yields 2 groups and crossCombo 3, but crossCombo's count goes unused
        // because it always spawns 4 groups.
        int pairCount = GetRandomCount(direction);

        switch (direction)
        {
            case ballDirection.left:
                // Leftward waves run from max to min, rightward ones from min to max.
                MoveOneDirection(ballDirection.left, max, min, pairCount);
                break;
            case ballDirection.right:
                MoveOneDirection(ballDirection.right, min, max, pairCount);
                break;
            case ballDirection.cross:
                MoveOppositeDirections(pairCount);
                break;
            case ballDirection.crossCombo:
                MoveOppositeDirections(4);
                break;
        }
    }

    private void MoveOneDirection(ballDirection dir, float startpos, float stopPos, int pairCount)
    {
        List<GameObject> balls = SpawnBalls(true, startpos, stopPos, pairCount);

        // Reports ball type, direction, group count, balls per group and layout, in that order.
        _localSync.SendBallData((int) prevBall, (int) dir, pairCount, OneDirballCount, (int) _ballPositionType);

        foreach (var pair in balls)
        {
            // Only rightward waves, which start at min, get this rotation.
            if (Mathf.Approximately(min, startpos))
                pair.transform.localRotation = new Quaternion(0, 180, 0, 0);

            // Each group moves linearly to stopPos over time seconds, then is destroyed.
            pair.transform.DOMoveX(stopPos, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                balls.Remove(pair);
                Destroy(pair.gameObject);
            });
        }

        StartCoroutine(BallsMooving());
    }

    private void MoveOppositeDirections(int pairCount)

    {
        List<GameObject> balls = SpawnBalls(false, min, max, pairCount);

        // cross and crossCombo are both reported as cross with two balls per group.
        _localSync.SendBallData((int) prevBall, (int) ballDirection.cross, pairCount, 2, (int) _ballPositionType);

        for (int i = 0; i < balls.Count; i++)
        {
            // Declared per iteration so each completion callback destroys its own group.
            GameObject pair = balls[i];

            // Even groups start at min and travel to max; odd groups start at max and travel to
            // min.
            if (i % 2 == 0)
            {
                balls[i].transform.localRotation = new Quaternion(0, 180, 0, 0);
                balls[i].transform.DOMoveX(max, time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    balls.Remove(pair);

                    Destroy(pair.gameObject);
                });
            }
            else
            {
                balls[i].transform.DOMoveX(min, time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    balls.Remove(pair);
                    Destroy(pair.gameObject);
                });
            }
        }

        StartCoroutine(BallsMooving());
    }

    /// <summary>
    /// Builds paircount empty parents, each holding clones spaced ballPosition * 2 apart, starting
    /// ballFloor above the parent. Example: a horizontal layout with 3 balls gives local x 0, 2 and
    /// 4. One-direction groups stack 13 units apart (0, 13, 26); two-way groups rise by 13 only
    /// after index 1, so four groups sit at heights 0, 0, 13 and 13.
    /// </summary>
    private List<GameObject> SpawnBalls(bool onedirection, float startpos, float stoppos, int paircount = 1)
    {
        SetBallPosition();

        List<GameObject> parentList = new List<GameObject>();

        float height = 0;

        int ballcount = 2;
        if (onedirection && paircount == 1)
        {
            // Only a single one-direction group may get three balls; GetRandom includes its upper
            // bound.
            ballcount = GetRandom(2, 3);
        }

        OneDirballCount = ballcount;

        for (int i = 0; i < paircount; i++)
        {
            float initHeight = 0;

            GameObject parentClone = new GameObject();

            for (int j = 0; j < ballcount; j++)
            {
                GameObject ballClone = Instantiate(spawnedBall, parentClone.transform);

                // The clone's LifeHandler gets the same duration as the crossing tween.
                ballClone.GetComponent<LifeHandler>().LifeTime = time;
                ballClone.GetComponent<LifeHandler>().StartTimer();

                ballClone.transform.localPosition = Vector3.up * ballFloor + ballPosition * initHeight;
                initHeight += 2;

                balls.Add(ballClone);
                ballClone.transform.SetParent(parentClone.transform);
            }

            if (onedirection)
            {
                parentClone.transform.localPosition = Vector3.right * startpos + Vector3.up * height +
                                                      Vector3.forward * 12.6f;
            }
            else
            {
                if (i % 2 == 0)
                {
                    parentClone.transform.localPosition = Vector3.right * startpos + Vector3.up * height +
                                                          Vector3.forward * 12.6f;
                }
                else if (i % 2 == 1)
                {
                    parentClone.transform.localPosition = Vector3.right * stoppos + Vector3.up * height +
                                                          Vector3.forward * 12.6f;
                }
            }

            if (onedirection || i == 1)
            {
                height += 13;
            }

            parentClone.name = "pair" + i;
            parentList.Add(parentClone);
        }


        return parentList;
    }

    IEnumerator BallsMooving()
    {
        // Waits 1.1 × time − 0.7 seconds: 4.8 s for a 5 s crossing and 2.6 s for a 3 s one, so the
        // next wave starts before the current one finishes.
        yield return new WaitForSeconds((1.1f * time) - 0.7f);
        onStartMovement.Invoke();
    }


    public void SetBallPosition()
    {
        // Diagonal layouts move each next ball 1.5 on both axes, with x negated for lDecussate,
        // because spawn indices step by 2.
        float offset = 0.75f;

        switch (GetRandomPosType())
        {
            case ballPositionTypes.vertical:
                _ballPositionType = ballPositionTypes.vertical;
                ballPosition = Vector3.up;
                break;
            case ballPositionTypes.horizontal:
                _ballPositionType = ballPositionTypes.horizontal;
                ballPosition = Vector3.right;
                break;
            case ballPositionTypes.rDecussate:
                _ballPositionType = ballPositionTypes.rDecussate;
                ballPosition = new Vector3(offset, offset, 0);
                break;
            case ballPositionTypes.lDecussate:
                _ballPositionType = ballPositionTypes.lDecussate;
                ballPosition = new Vector3(-offset, offset, 0);
                break;
        }
    }


    private ballDirection GetRandomDirection()
    {
        // Integer Random.Range excludes the upper bound, so values 0 to 3 are drawn.
        return (ballDirection) Random.Range(0, 4);
    }


    private ballPositionTypes GetRandomPosType()
    {
        int count = Enum.GetValues(typeof(ballPositionTypes)).Length;
        return (ballPositionTypes) Random.Range(0, count);
    }

    private int GetRandomCount()
    {
        return Random.Range(2, 5);
    }

    private spawnPoint GetStartPoint()
    {
        return (spawnPoint) Random.Range(0, 2);
    }

    private int GetRandomCount(ballDirection direction)
    {
        if (direction == ballDirection.cross)
            return 2;
        
        if (direction == ballDirection.crossCombo)
            return 3;

        return UnityEngine.Random.Range(1, 3);
    }

    private int GetRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    public void StartMove()
    {
        onStartMovement.Invoke();
    }
    
    public void StopMove()
    {
        onStopMovement.Invoke();
    }
    
    public void PauseMove()
    {
        onPauseMovement.Invoke();
    }

    private void PauseBalls()
    {
    }

    private void StopBalls()
    {
        // Removing every onStartMovement listener, MoveBalls included, makes the pending
        // BallsMooving call do nothing and ends the cycle; OnEnable adds MoveBalls back.
        onStartMovement.RemoveAllListeners();
    }

    public void OnEnable()
    {
        onStartMovement.AddListener(MoveBalls);
        onStopMovement.AddListener(StopBalls);
        onPauseMovement.AddListener(PauseBalls);

        // The first wave starts when the lobby reports ready.
        GamePlayersDataManager.Singleton.LobbyReadyCompleted += StartMove;
    }

    public void OnDisable()
    {
        onStartMovement.RemoveAllListeners();
        onStopMovement.RemoveAllListeners();
        onPauseMovement.RemoveAllListeners();
        
        GamePlayersDataManager.Singleton.LobbyReadyCompleted -= StartMove;

    }

    /// <summary>
    /// Picks a type different from the last one and sets prefab and crossing time: default 5 s,
    /// wind 4 s, fire 3 s. Example: fire with speedRatio 0.5 gives spawntime 2.5.
    /// </summary>
    public void SpeedUp(float speedRatio)
    {
        BallTypes type = GetRandomBallType();

        switch (type)
        {
            case BallTypes._default:
                time = 5;
                spawnedBall = ball;
                break;
            case BallTypes.windBall:
                time = 4;
                spawnedBall = windBall;
                break;
            case BallTypes.fireBall:
                time = 3;
                spawnedBall = fireBall;
                break;
            default:
                time = 5;
                spawnedBall = ball;
                break;
        }

        spawntime = time - speedRatio;
    }

    public BallTypes GetRandomBallType()
    {
        BallTypes ballType;

        // Redraws among the three types until one differs from prevBall, so consecutive calls
        // never repeat a type.
        do
        {
            ballType = (BallTypes) UnityEngine.Random.Range(0, 3);
        } while (ballType == prevBall);

        prevBall = ballType;


        return ballType;
    }

    private float GetRandomTime(float minTime, float maxTime)
    {
        return UnityEngine.Random.Range(minTime, maxTime);
    }
}
