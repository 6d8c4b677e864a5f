/*
 * Networked ball whose physics is decided on the server and replayed on clients through Netcode
 * RPCs. On each collision the server publishes the ball's position in syncPosition, and a client
 * that has drifted more than 1.5 units on x or y snaps to it. A ground contact reflects the last
 * frame's velocity, damps it by bounciness and relaunches the ball through Hit. Hit is applied on
 * the server and mirrored to clients, or forwarded to the server when a client calls it. A
 * ScoreManager.OnBallCollision report becomes a goal: the server tells every client to raise
 * OnGoal, wait resetTimer seconds and put the ball back at its start position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Unity.Netcode;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class Ball : NetworkBehaviour, IAttackable
{
    public GameObject hitParticlePrefab;
    public GameObject collideParticlePrefab;

    [SerializeField] private float resetTimer;
    [SerializeField] private AudioClip shoot;
    [SerializeField] private AudioClip groundCollide;
    [SerializeField] private int _side;
    private Vector3 _startPos;
    private Vector3 _groundedPos;
    [SerializeField] private Vector2 _force;
    [SerializeField] private float bounciness = .8f;

    private AudioSource _audioSource;

    private bool _collideController = true;

    private int _collideCount;

    private GameObject _particleHit;
    private GameObject _particleGrounded;
    /// <summary>
    /// Written only by the server on collisions; zero is the initial value, so OnSyncPosition
    /// ignores it.
    /// </summary>
    public NetworkVariable<Vector3> syncPosition = new NetworkVariable<Vector3>(new Vector3());

    void OnSyncPosition(Vector3 previousValue, Vector3 newValue)
    {
        if (this.IsClient && newValue != Vector3.zero)
        {
            // Example: local x 3.0 and server x 4.8 differ by 1.8, so x and y snap while z keeps
            // the local depth; smaller drift is left to local physics.
            if (Math.Abs((this.transform.position.x - syncPosition.Value.x)) > 1.5f
                || Math.Abs((this.transform.position.y - syncPosition.Value.y)) > 1.5f)
            {
                this.transform.position = new Vector3(this.syncPosition.Value.x, this.syncPosition.Value.y, this.transform.position.z);
            }
        }
    }

    private void OnEnable()
    {
        ScoreManager.OnStartOfTime.AddListener(OnStart);
        ScoreManager.OnBallCollision.AddListener(ResetPositionRequest);
        syncPosition.OnValueChanged += OnSyncPosition;
    }

    private void OnDisable()
    {
        ScoreManager.OnStartOfTime.RemoveListener(OnStart);
        ScoreManager.OnBallCollision.RemoveListener(ResetPositionRequest);
        syncPosition.OnValueChanged -= OnSyncPosition;
    }

    private void Start()
    {
        // Reset target used by RepositionAction after each goal.
        _startPos = transform.position;
        rigidbody = GetComponent<Rigidbody2D>();
        _audioSource = GetComponent<AudioSource>();
    }

    void OnStart()
    {
    }


    // Update is called once per frame
    void Update()
    {
        // Kept each frame because by the time OnCollisionEnter2D runs, the rigidbody already holds
        // the post-contact velocity, while the bounce needs the incoming one.
        lastFrameVelocity = rigidbody.velocity;
    }


    private int changeYPosition = 1;
    private int ballOneWayCompleted = 1;

    private float newYPosition;
    private float newXPosition;

    private int ballWaySide;
    private int ballAnimationStarted;

    [SerializeField] private AudioClip takeGoalSfx;
    [SerializeField] private AudioClip goalSfx;

    [SerializeField] private AudioClip collideWithZamin;


    private void OnCollisionEnter2D(Collision2D other)
    {
        // Clients never compute bounces; they receive them through the hit RPCs.
        if (this.IsServer == false)
        {
            return;
        }

        syncPosition.Value = this.transform.position;

        if (other.transform.CompareTag("Goal") && !ScoreManager.instance.isGoal)
        {
            return;
        }

        if (_collideController && other.transform.CompareTag("Ground"))
        {
            AudioController.instance.PlaySfx(collideWithZamin);

            // Counts ground bounces since the last non-ground hit; the tenth and later bounces
            // skip Hit and keep the physics engine's own response.
            _collideCount += 1;

            _groundedPos = transform.position;
            float forceMagnitude = lastFrameVelocity.magnitude * bounciness;

            // Example: incoming (0, -10) on a floor with normal (0, 1) and bounciness 0.8 gives
            // direction (0, 1) and force (0, 8).
            Vector3 direction = Vector3.Reflect(lastFrameVelocity.normalized, other.contacts[0].normal);


            _force = direction * Mathf.Max(forceMagnitude, 0);
            if (_collideCount < 10)
            {
                Hit(_force, true);
            }
        }
    }


    private Vector3 lastFrameVelocity;
    private Rigidbody2D rigidbody;

    public void Hit(Vector2 force, bool groundImpact = false)
    {
        if (IsServer)
        {
            HitAction(force, groundImpact);
            if (GameManager.instance.isBotGame == false)
                SubmitHitRequestClientRpc(force, groundImpact);
        }
        else
        {
            SubmitHitRequestServerRpc(force, groundImpact);
        }
    }

    /// <summary>
    /// RequireOwnership = false lets any client request a hit; the server applies it and broadcasts
    /// it to all clients, the requester included.
    /// </summary>
    [ServerRpc(RequireOwnership = false)]
    void SubmitHitRequestServerRpc(Vector2 force, bool groundImpact = false)
    {
        HitAction(force, groundImpact);
        SubmitHitRequestClientRpc(force, groundImpact);
    }

    [ClientRpc]
    void SubmitHitRequestClientRpc(Vector2 force, bool groundImpact = false)
    {
        HitAction(force, groundImpact);
    }


    /// <summary>
    /// Sweeps the ball 0.2 units per call between x -20 and 20 at a random height and depth 12,
    /// wrapping to the opposite edge and picking a new height after each pass. If neither random
    /// draw picks a side, the previous direction is kept and the choice is retried on the next
    /// call.
    /// </summary>
    private void moveBallAutomatically()
    {
        if ((UnityEngine.Random.Range(0, 10) < 5) && ballOneWayCompleted == 1)
        {
            ballWaySide = 0;
            ballAnimationStarted = 1;
            ballOneWayCompleted = 0;
        }
        else if ((UnityEngine.Random.Range(0, 10) >= 5) && ballOneWayCompleted == 1)
        {
            ballWaySide = 1;
            ballAnimationStarted = 1;
            ballOneWayCompleted = 0;
        }

        if (ballAnimationStarted == 1)
        {
            if (ballWaySide == 0)
            {
                newXPosition = (transform.position.x - 0.2f);
            }
            else
            {
                newXPosition = (transform.position.x + 0.2f);
            }
        }

        if (changeYPosition == 1)
        {
            newYPosition = UnityEngine.Random.Range(-3f, -8f);
            changeYPosition = 0;
        }


        if (ballWaySide == 0)
        {
            if (newXPosition < -20f)
            {
                newXPosition = 20f;
                changeYPosition = 1;
                ballOneWayCompleted = 1;
            }
        }
        else if (newXPosition > 20f)
        {
            newXPosition = -20f;
            changeYPosition = 1;
            ballOneWayCompleted = 1;
        }


        transform.position = new Vector3(newXPosition, newYPosition, 12f);
    }

    private void HitAction(Vector2 force, bool groundImpact = false)
    {
        // A player's hit starts a new series of bounces.
        if (!groundImpact) _collideCount = 0;
        // Replaces the current velocity outright rather than adding to it.
        rigidbody.velocity = force;
    }

    void SetHitParticle()
    {
    }

    /// <summary>
    /// A landing on a side is a goal: the server starts it once, and isGoal holds off further
    /// landings until the ball is back.
    /// </summary>
    void ResetPositionRequest(int side)
    {
        // isGoal blocks repeat reports while a reset is pending, so one landing scores once.
        if (!IsServer || ScoreManager.instance.isGoal) return;
        SubmitRepositionRequestClientRpc(side);
    }

    [ClientRpc]
    void SubmitRepositionRequestClientRpc(int side, ClientRpcParams rpcParams = default)
    {
        // Runs on every client, so each peer raises OnGoal and resets its own ball.
        StartCoroutine(ResetPosition(side));
    }

    IEnumerator ResetPosition(int side)
    {
        ScoreManager.OnGoal.Invoke(side);
        ScoreManager.instance.isGoal = true;
        yield return new WaitForSeconds(resetTimer);
        RepositionAction(side);
    }

    void RepositionAction(int side)
    {
        transform.position = _startPos;
        rigidbody.velocity = Vector2.zero;
        // Cleared so a contact before the next Update cannot bounce with the pre-goal velocity.
        lastFrameVelocity = Vector3.zero;
        ScoreManager.instance.isGoal = false;
    }
}
