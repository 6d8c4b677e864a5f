/*
 * Moves a networked character sideways. Move and StopMove act at once on the server or the owner,
 * and any other instance sends them through server RPCs. Both paths end in the character
 * controller's ClientMoveInput. AI characters keep their moving flag in a local field, while
 * players keep it in their NetworkPlayer's replicated isMoving. A charge attack pauses the
 * rigidbody's physics from start to release.
 */
using UnityEngine;
using Unity.Netcode;

public class Movement : NetworkBehaviour, IMoveable
{
    public float inJumpStateMovementFactor = 1.0f;
    private Character _character;
    /// <summary>
    /// Holds the last horizontal input given to ClientMoveInput; the owner writes it, everyone can
    /// read it, and it goes back to 0 whenever movement stops.
    /// </summary>
    public NetworkVariable<float> inputX = new(0f, NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission.Owner);

    public float Speed { get; set; }
    public float JumpForce { get; set; }
    public LayerMask GrabLayer { get; set; }
    public float JumpMass { get; set; }
    public delegate void OnMovementChanged(float direction);

    public event OnMovementChanged OnMoveMentChanged;

    public bool IsMoving
    {
        // AI characters have no NetworkPlayer, so their flag lives in a private field instead of
        // the replicated variable.
        get
        {
            if (_character.isAI) return _isMovingValue;
            return _character.networkPlayer.isMoving.Value;
        }
        set
        {
            Debug.Log(_character.name);
            if (!_character.isAI)
            {
                _character.networkPlayer.isMoving.Value = value;
                return;
            }

            _isMovingValue = value;
        }
    }

    private float _rotY;
    private bool _isMovingValue;
    private float speed;
    private bool lastGroundStatus;

    private void Awake()
    {
        _character = GetComponent<Character>();
    }

    private void FixedUpdate()
    {
        // These are set again on every physics step, so a value given to these properties
        // elsewhere lasts only until the next FixedUpdate.
        Speed = 18f;
        JumpForce = 30f;
        JumpMass = 0.3f;
        speed = Speed;
    }

    [ServerRpc]
    void SubmitCharacterRequestServerRPC(ServerRpcParams rpcParams = default)
    {
        _character.networkPlayer.stopPosition.Value = transform.position;
    }

    public void Jump()
    {
    }

    public void Move(float inputXVal)
    {
        // The event fires on the calling instance before any network check, so local listeners see
        // the input even when it is only forwarded to the server.
        OnMoveMentChanged?.Invoke(inputXVal);

        if (NetworkManager.Singleton.IsServer || IsOwner)
        {
            inputX.Value = inputXVal;
            IsMoving = true;
            _character._charControl.ClientMoveInput(inputXVal);
        }
        else if (NetworkManager.Singleton.IsClient && !NetworkManager.Singleton.IsServer)
        {
            SubmitMoveRequestServerRpc(inputXVal);
        }
    }

    [ServerRpc(RequireOwnership = false)]
    void SubmitMoveRequestServerRpc(float inputXVal, ServerRpcParams rpcParams = default)
    {
        inputX.Value = inputXVal;
        IsMoving = true;
        _character._charControl.ClientMoveInput(inputXVal);
    }

    public void StopMove()
    {
        // AI state is cleared here at once, before the server/owner check below decides where
        // StopMoveAction runs.
        if (_character.isAI)
        {
            IsMoving = false;
            inputX.Value = 0;
        }

        if (IsServer || IsOwner)
        {
            StopMoveAction();
        }
        else if (!IsServer)
        {
            SubmitStopMoveRequestServerRpc();
        }
    }

    [ServerRpc(RequireOwnership = false)]
    void SubmitStopMoveRequestServerRpc(ServerRpcParams rpcParams = default)
    {
        StopMoveAction();
    }

    private void StopMoveAction()
    {
        OnMoveMentChanged?.Invoke(0);
        IsMoving = false;
        _character._charControl.ClientMoveInput(0);
        var position = transform.position;
        // Only players have a NetworkPlayer to record where they stopped.
        if (!_character.isAI)
        {
            _character.networkPlayer.stopPosition.Value =
                new Vector3(position.x, position.y, position.z);
        }

        inputX.Value = 0;
    }

    public void StartChargeAttack()
    {
        // With simulation off, the body stays in place, with no gravity or collisions, until
        // ReleaseChargeAttack turns it back on.
        _character.rigidBody2d.simulated = false;
    }

    public void ReleaseChargeAttack()
    {
        // Simulation comes back before the attack, so the character is under physics again when
        // the charge attack runs.
        _character.rigidBody2d.simulated = true;
        _character.equippedWeapon.Attack(Weapon.AttackType.ChargeAttack);
    }
}
