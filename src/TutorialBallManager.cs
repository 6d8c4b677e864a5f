/*
 * Spawns columns of balls for the tutorial and moves them with DOTween. StartMove fires
 * onStartMovement, whose listener MoveBalls runs the first wave as a scripted one that waits at
 * pausePosition until isSecond becomes true; later waves go in a random direction. After those
 * later waves, MoveOneDirection and MoveOppositeDirections fire onStartMovement again after
 * spawntime through BallsMooving, so waves repeat until StopMove removes the start listeners.
 * SpeedUp shortens both the travel time and the gap between waves.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class TutorialBallManager : MonoBehaviour
{
    /// <summary>
    /// The Ball component of each spawned ball is added here, and nothing in this class reads or
    /// removes it. The local lists named balls in the move methods shadow this field.
    /// </summary>
    private List<Ball> balls = new List<Ball>();
    UnityEvent onStartMovement = new UnityEvent();
    UnityEvent onStopMovement = new UnityEvent();
    UnityEvent onPauseMovement = new UnityEvent();

    [Header("Ball Properties")] public GameObject ball;
    [Tooltip("Ball size in scale")] public float ballSize;
    public float ballOffset;
    public float ballFloor;
    public float ballCeil;
    [Header("Ball Movement")] public float min;
    public float max;
    /// <summary>
    /// pausePosition is the x where the first wave halts. time is the full travel duration of a
    /// wave, and spawntime is the delay before the next wave starts.
    /// </summary>
    public float pausePosition;
    public float time;
    public float spawntime;
    [HideInInspector] public bool isFirst = true;
    [HideInInspector] public bool isSecond = false;

    /// <summary>
    /// The count passed on is a number of columns: one for the scripted first wave, two afterwards.
    /// </summary>
    private void MoveBalls()
    {
        int count;

        if (isFirst)
        {
            count = 1;
            StartCoroutine(MoveOneDirectionFirstPart(-1, max, min, count));
            // The flag is cleared only after StartCoroutine, which runs the coroutine up to its
            // first yield immediately. SpawnBalls inside it therefore still sees isFirst true and
            // builds a three-ball column whose LifeHandler timers are not started.
            isFirst = false;
        }
        else
        {
            count = 2;

            switch (GetRandomDirection())
            {
                case tutorialBallDirection.left:
                    MoveOneDirection(-1, max, min, count);
                    break;
                case tutorialBallDirection.right:
                    MoveOneDirection(1, min, max, count);
                    break;
                case tutorialBallDirection.cross:
                    MoveOppositeDirections(count);
                    break;
            }
        }
    }

    /// <summary>
    /// dir is not used. Direction comes from the start and stop positions; for example, left passes
    /// (max, min), so the columns travel from max toward min.
    /// </summary>
    private void MoveOneDirection(int dir, float startpos, float stopPos, int pairCount)
    {
        var balls = SpawnBalls(true, startpos, stopPos, pairCount);
        Debug.Log(balls);
        foreach (var pair in balls)
        {
            pair.transform.DOMoveX(stopPos, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                // The pair is removed from the local column list, not from the balls field, and
                // Destroy on the parent also removes its child balls.
                balls.Remove(pair);
                Destroy(pair.gameObject);
            });
        }

        StartCoroutine(BallsMooving());
    }

    IEnumerator MoveOneDirectionFirstPart(int dir, float startpos, float stopPos, int pairCount)
    {
        var balls = SpawnBalls(true, startpos, stopPos, pairCount);

        foreach (var pair in balls)
        {
            // The first leg takes 2/5 of time and the second leg 3/5. With time 10, the column
            // spends 4 seconds reaching pausePosition, then 6 seconds reaching stopPos once
            // isSecond is true.
            pair.transform.DOMoveX(pausePosition, time * 2 / 5).SetEase(Ease.Linear).OnComplete(() =>
            {
            });
        }

        yield return new WaitUntil(() => isSecond);

        foreach (var pair in balls)
        {
            pair.transform.DOMoveX(stopPos, time * 3 / 5).SetEase(Ease.Linear).OnComplete(() =>
            {
                balls.Remove(pair);
                Destroy(pair.gameObject);
            });
        }
    }

    /// <summary>
    /// Even-indexed columns start at min and move to max, and odd-indexed ones start at max and
    /// move to min, so with pairCount 2 the two columns cross.
    /// </summary>
    private void MoveOppositeDirections(int pairCount)
    {
        var balls = SpawnBalls(false, min, max, pairCount);
        for (int i = 0; i < balls.Count; i++)
        {
            var pair = balls[i];
            if (i % 2 == 0)
            {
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
    /// Builds paircount empty parent objects, each holding a vertical stack of balls 2 units apart
    /// starting at ballFloor, placed at z 12.6. A column holds 3 balls on the first wave, 2 or 3 at
    /// random for a single offset column, and 2 otherwise. With ispairOffset, each further column
    /// is raised 13 units; otherwise columns alternate between startpos and stoppos at the same
    /// height.
    /// </summary>
    private List<GameObject> SpawnBalls(bool ispairOffset, float startpos, float stoppos, int paircount = 1)
    {
        List<GameObject> pairs = new List<GameObject>();

        float offset = 0;

        int count = 2;

        if (isFirst)
        {
            count = 3;
        }
        else if (ispairOffset && paircount == 1)
        {
            count = GetRandom(2, 3);
        }

        for (int i = 0; i < paircount; i++)
        {
            // This local shadows the ballOffset field, so each stack starts at ballFloor and the
            // field's value is not used here.
            float ballOffset = 0;
            GameObject Pair = new GameObject();
            for (int j = 0; j < count; j++)
            {
                GameObject _ball = Instantiate(ball, Pair.transform);
                _ball.GetComponent<LifeHandler>().LifeTime = time;

                if (!isFirst)
                {
                    _ball.GetComponent<LifeHandler>().StartTimer();
                }

                _ball.transform.localScale = Vector3.one * ballSize;
                _ball.transform.localPosition = Vector3.up * ballFloor + Vector3.up * ballOffset;
                ballOffset += 2f;

                balls.Add(_ball.GetComponent<Ball>());
                _ball.transform.SetParent(Pair.transform);
            }

            Pair.name = "balls";

            if (ispairOffset)
            {
                Pair.transform.localPosition = Vector3.right * startpos + Vector3.up * offset +
                                               Vector3.forward * 12.6f;
            }
            else
            {
                if (i % 2 == 0)
                {
                    Pair.transform.localPosition = Vector3.right * startpos + Vector3.up * offset +
                                                   Vector3.forward * 12.6f;
                }
                else if (i % 2 == 1)
                {
                    Pair.transform.localPosition = Vector3.right * stoppos + Vector3.up * offset +
                                                   Vector3.forward * 12.6f;
                }
            }

            pairs.Add(Pair);

            if (ispairOffset)
            {
                offset += 13f;
            }
        }

        return pairs;
    }

    IEnumerator BallsMooving()
    {
        yield return new WaitForSeconds(spawntime);
        onStartMovement.Invoke();
    }

    tutorialBallDirection GetRandomDirection()
    {
        // Random.Range with ints excludes its upper bound, so this picks among the first three
        // enum values; GetStartPoint likewise picks between two.
        return (tutorialBallDirection)Random.Range(0, 3);
    }

    int GetRandomCount()
    {
        return Random.Range(2, 5);
    }

    tutorialSpawnPoint GetStartPoint()
    {
        return (tutorialSpawnPoint)Random.Range(0, 2);
    }

    int GetRandomCount(tutorialBallDirection direction)
    {
        if (direction == tutorialBallDirection.cross) return 2;

        return Random.Range(1, 3);
    }

    /// <summary>
    /// Adding 1 to max makes both bounds possible: GetRandom(2, 3) returns 2 or 3.
    /// </summary>
    int GetRandom(int min, int max)
    {
        return Random.Range(min, max + 1);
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


    /// <summary>
    /// Removing the start listeners stops future waves, including the automatic restarts from
    /// BallsMooving, while tweens already running carry on. OnEnable adds MoveBalls back.
    /// </summary>
    private void StopBalls()
    {
        onStartMovement.RemoveAllListeners();
    }

    private void OnEnable()
    {
        onStartMovement.AddListener(MoveBalls);
        onStopMovement.AddListener(StopBalls);
        onPauseMovement.AddListener(PauseBalls);
    }

    private void OnDisable()
    {
        onStartMovement.RemoveAllListeners();
        onStopMovement.RemoveAllListeners();
        onPauseMovement.RemoveAllListeners();
    }

    /// <summary>
    /// With time 10 and speedRatio 1, time becomes 8.3 and spawntime becomes 8.3 - 1.8 = 6.5.
    /// </summary>
    public void SpeedUp(float speedRatio)
    {
        time -= speedRatio * 1.7f;
        spawntime = time - (speedRatio * 1.8f);
    }
}
