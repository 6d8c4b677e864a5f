/*
 * Contract for movable characters: speed, jump force and mass, a moving flag, a grab layer mask,
 * move, stop and jump calls, and calls that start and release a charge attack.
 */
using UnityEngine;

public interface IMoveable
{
    public float Speed { get; set; }
    public float JumpForce { get; set; }
    public float JumpMass { get; set; }
    public bool IsMoving { get; set; }
    public LayerMask GrabLayer { get; set; }
    public void Jump();
    public void Move(float inputX);
    public void StopMove();
    public void StartChargeAttack();
    public void ReleaseChargeAttack();
}
