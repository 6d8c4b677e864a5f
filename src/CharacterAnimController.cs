/*
 * Mirrors character state into the Animator every frame. It detects landing and take-off from
 * changes in the ground sensor's state, updates the character's grounded flag and freeze
 * permission, and picks a movement animation state from velocity. Other components call its small
 * setters to drive the jump, power-up and turn parameters.
 */
using Unity.Netcode;
using UnityEngine;

public class CharacterAnimController : NetworkBehaviour
{
    private Character _character;
    [HideInInspector] public Animator _animator;


    private void Awake()
    {
        _character = GetComponent<Character>();
        _animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Only the transition matters: landing runs once when grounded goes from false to true,
        // and it also re-allows a freeze in the air.
        if (!_character.grounded && _character.groundCollideSensor.State())
        {
            _character.allowFreezOnAir = true;
            _character.grounded = true;
            _animator.SetBool("Grounded", _character.grounded);
            _animator.SetBool("jump", false);
        }

        if (_character.grounded && !_character.groundCollideSensor.State())
        {
            _character.charAnimController._animator.enabled = true;
            _character.grounded = false;
            _animator.SetBool("Grounded", _character.grounded);
        }

        _animator.SetFloat("AirSpeed", _character.rigidBody2d.velocity.y);

        // With x velocity 0 AnimState becomes 0 and any nonzero value gives 2; in power-up mode
        // the same test yields PowerUpState 1 or 3.
        if (!_character.isPowerUp)
            _animator.SetInteger("AnimState",
                Mathf.Abs(_character.rigidBody2d.velocity.x) > 0 ? 2 : 0);
        else
        {
            PowerUpState(Mathf.Abs(_character.rigidBody2d.velocity.x) > 0 ? 3 : 1);
        }
    }


    public void Jump()
    {
        _animator.SetBool("Grounded", false);
        _animator.SetBool("jump", true);
    }

    public void StartPowerUp()
    {
        _animator.SetBool("startPowerUp", true);
    }

    public void EndPowerUp(bool value)
    {
        _animator.SetBool("endPowerUp", value);
    }

    public void PowerUpState(int value)
    {
        _animator.SetInteger("PowerUpState", value);
    }

    public void Turn(bool value)
    {
        _animator.SetBool("Turn", value);
    }

    /// <summary>
    /// Only the attack and jump flags reset; Grounded and the state integers keep their values.
    /// </summary>
    public void ResetAllAnimationParameters()
    {
        _animator.SetBool("BasicAttack", false);
        _animator.SetBool("CurveAttack", false);
        _animator.SetBool("jump", false);
    }
}
