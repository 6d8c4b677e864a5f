/*
 * Moves a tutorial character: Move and StopMove store the horizontal input in an owner-writable
 * network variable, and FixedUpdate turns that input into Rigidbody2D velocity on each physics
 * step. The moving flag lives in a local field for AI and in the network player's isMoving value
 * otherwise. A human player's stop position is written to the network player, so
 * AllPlayersAreReady can snap the transform to it. Jump allows a double jump and starts a
 * coroutine that speeds up the fall, and a charge attack pauses physics simulation until it is
 * released.
 */
using System;
using System.Collections;
using Unity.Netcode;
using UnityEngine;

public class ToturialMovement : MonoBehaviour, IMoveable
{
    public delegate void OnJumpStatusChangedEventHandler(bool canJump);
    public delegate void OnMovementChanged(float direction);
    public event OnJumpStatusChangedEventHandler OnJumpStatusChanged;
    public event OnMovementChanged OnMoveMentChanged;
    public float inJumpStateMovementFactor = 1.0f;
    private int _jumpCounter;
    private Coroutine _jumpWaiter;
    private Character _character;
    private float _rotY;
    public float Speed { get; set; }
    public float JumpForce { get; set; }
    public LayerMask GrabLayer { get; set; }
    public float JumpMass { get; set; }

    public NetworkVariable<float> inputX = new NetworkVariable<float>(0f, NetworkVariableReadPermission.Everyone,
        NetworkVariableWritePermission.Owner);

    /// <summary>
    /// Reads and writes are routed by isAI, so an AI character never touches networkPlayer.
    /// </summary>
    public bool IsMoving
    {
        get
        {
            if (_character.isAI)
                return _isMovingValue;

            return _character.networkPlayer.isMoving.Value;
        }
        set
        {
            if (_character.isAI)
                _isMovingValue = value;
            else
                _character.networkPlayer.isMoving.Value = value;
        }
    }

    private bool _isMovingValue;
    private float speed;


    private void OnEnable()
    {
        ScoreManager.AllPlayersAreReady.AddListener(SyncPlayerPositionWithServer);
    }
    private void OnDisable()
    {
        ScoreManager.AllPlayersAreReady.RemoveListener(SyncPlayerPositionWithServer);
    }

    private void Awake()
    {
        _character = GetComponent<Character>();
        _character.rigidBody2d = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// waitAmount is ignored, and only x and y move to the synced stop position; the current z is
    /// kept.
    /// </summary>
    private void SyncPlayerPositionWithServer(float waitAmount)
    {
        transform.position = new Vector3(_character.networkPlayer.stopPosition.Value.x,
            _character.networkPlayer.stopPosition.Value.y, transform.position.z);
    }


    private bool lastGroundStatus;

    /// <summary>
    /// Speed, JumpForce and JumpMass are reset to fixed values on every step, so values set through
    /// the properties elsewhere are overwritten before they are used.
    /// </summary>
    private void FixedUpdate()
    {
        Speed = 18f;
        JumpForce = 30f;
        JumpMass = 0.3f;


        speed = Speed;

        // lastGroundStatus is only read here, so it stays false. For a non-AI character the event
        // therefore fires on every step in which the ground sensor reports true.
        if (lastGroundStatus != _character.groundCollideSensor.State())
        {
            if (!_character.isAI)
                OnJumpStatusChanged?.Invoke(true);
        }

        // A stunned character keeps its current velocity, since nothing below runs.
        if (_character.Stun)
        {
            return;
        }

        if (!IsMoving)
        {
            _character.rigidBody2d.velocity = new Vector2(0, _character.rigidBody2d.velocity.y);

            if (!_character.isAI)
            {
                // The network stop position is written only when x has drifted more than 0.01,
                // which avoids a network write on every step while the character stands still.
                if (Math.Abs(transform.position.x - _character.networkPlayer.stopPosition.Value.x) > 0.01)
                    _character.networkPlayer.stopPosition.Value = transform.position;
            }

            return;
        }

        // Any input other than exactly 1, including -1 and fractional values, turns the character
        // 180 degrees around y.
        if (inputX.Value != 1)
            _rotY = 180;
        else
            _rotY = 0;

        transform.rotation = Quaternion.Euler(0, _rotY, 0);

        // While a side contact is reported, the character keeps its previous velocity.
        if (_character.sideCollideSensor.State()) return;

        // JumpAction sets the factor to 0.8 and landing restores it here. For example, Speed 18
        // with input 1 gives an x velocity of 14.4 in the air and 18 on the ground.
        if (_character.grounded)
            inJumpStateMovementFactor = 1;

        _character.rigidBody2d.velocity = new Vector2(inputX.Value * (Speed * inJumpStateMovementFactor),
            _character.rigidBody2d.velocity.y);
    }

    public void Move(float inputXVal)
    {
        OnMoveMentChanged?.Invoke(inputXVal);
        inputX.Value = inputXVal;
        IsMoving = true;
    }

    /// <summary>
    /// For AI, the flags are cleared here and then cleared again by StopMoveAction. For a human
    /// player only StopMoveAction runs, and it also sends the current position.
    /// </summary>
    public void StopMove()
    {
        if (_character.isAI)
        {
            IsMoving = false;
            inputX.Value = 0;
        }

        StopMoveAction();
    }

    private void StopMoveAction()
    {
        Debug.Log("StopMoveAction");
        OnMoveMentChanged?.Invoke(0);
        IsMoving = false;
        var position = transform.position;
        if (!_character.isAI)
            _character.networkPlayer.stopPosition.Value =
                new Vector3(position.x, position.y, position.z);


        inputX.Value = 0;
    }

    /// <summary>
    /// Allows at most two jumps before landing; the counter resets on landing. Before the
    /// second jump the UI is told jumping is no longer possible.
    /// </summary>
    public void Jump()
    {
        // The counter resets only while grounded or when jumpWaiter sees a landing, so walking off
        // a ledge with the counter at 0 still allows two jumps in the air.
        if (_character.grounded)
        {
            _jumpCounter = 0;
        }

        if (!_character.grounded && _jumpCounter == 1)
        {
            OnJumpStatusChanged?.Invoke(false);
        }

        if (!_character.grounded && _jumpCounter >= 2)
        {
            return;
        }

        JumpAction();
        _jumpCounter++;

        // One extra-fall loop at a time: a double jump's loop replaces the first jump's.
        if (_jumpWaiter != null) StopCoroutine(_jumpWaiter);
        _jumpWaiter = StartCoroutine(jumpWaiter());
    }

    /// <summary>
    /// While airborne and falling, adds JumpMass of extra downward speed every frame, e.g. 0.3 per
    /// frame makes the fall quicker than the rise; on landing the jumps count afresh.
    /// </summary>
    private IEnumerator jumpWaiter()
    {
        WaitForEndOfFrame waiter = new WaitForEndOfFrame();

        while (!_character.grounded)
        {
            // Mathf.Sign returns 1 for zero, so the extra fall speed starts only once vertical
            // velocity is negative, not at the apex.
            if (Mathf.Sign(_character.rigidBody2d.velocity.y) < 0)
            {
                _character.rigidBody2d.velocity -= new Vector2(0, JumpMass);
            }

            yield return waiter;
        }

        _jumpCounter = 0;
    }

    /// <summary>
    /// Marks the character airborne at once, replaces any vertical velocity with JumpForce, and
    /// briefly disables the ground sensor with 0.2.
    /// </summary>
    private void JumpAction()
    {
        inJumpStateMovementFactor = 0.8f;
        _character.grounded = false;

        _character.rigidBody2d.velocity = new Vector2(_character.rigidBody2d.velocity.x, JumpForce);
        _character.groundCollideSensor.Disable(0.2f);
    }

    /// <summary>
    /// Turns off Rigidbody2D simulation so physics stops moving the character. ReleaseChargeAttack
    /// turns it back on and fires the equipped weapon's charge attack.
    /// </summary>
    public void StartChargeAttack()
    {
        _character.rigidBody2d.simulated = false;
    }

    public void ReleaseChargeAttack()
    {
        _character.rigidBody2d.simulated = true;
        _character.equippedWeapon.Attack(Weapon.AttackType.ChargeAttack);
    }
}
