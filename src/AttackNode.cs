/*
 * Drives the enemy's weapon from a behaviour tree. When the character faces the flipped direction
 * and its weapon is ready, it may jump as a random defence mistake, and then, once the attack
 * cooldown has passed, it fires either a curve attack or a randomly chosen attack type. The
 * cooldown timestamps are kept in the node and persist between evaluations, so each instance
 * should serve a single AI. FAILURE is returned only when the AI faces the other way and stands
 * beyond x 12; every other path reports RUNNING.
 */
using GeneralTools.Randomize;
using UnityEngine;

public class AttackNode : Node
{
    private readonly InputController _inputController;
    private Movement _movement;
    private readonly EnemyAI _ai;

    private float _defenceError;
    private float _attackError;

    private float _defenceCooldown;
    private float _attackCooldown;

    private float _defenceLastTime;
    private float _attackLastTime;



    public AttackNode(Movement movement, EnemyAI ai, float attackCooldown, float attackError, float defenceCooldown, float defenceError)
    {
        _ai = ai;
        _movement = movement;
        _inputController = _movement.GetComponent<InputController>();
        _defenceCooldown = defenceCooldown;
        _attackCooldown = attackCooldown;
        _defenceError = defenceError;
        // The defence timer starts at construction, so no defence mistake can happen during the
        // first cooldown. The attack timer starts at zero, so an attack is allowed as soon as
        // Time.time exceeds the attack cooldown.
        _defenceLastTime = Time.time;
        _attackLastTime = 0;
        _attackError = attackError;


    }

    public override NodeState Evaluate(object startcourotain)
    {
        // A rotation quaternion's y component near 1 means the transform is turned about 180
        // degrees around Y. Only in that facing, and with a ready weapon, is any attack or defence
        // logic tried.
        if (Mathf.Abs(_ai.transform.rotation.y - 1) < 0.1f && _ai.myCharacter.equippedWeapon.ReadyToAttack)
        {
            if (_ai.inDefenceMode && Time.time - _defenceLastTime > _defenceCooldown && _ai.transform.position.x > 15f)
            {
                // The timestamp is updated before the random roll, so the defence cooldown
                // restarts whether or not a mistake is picked.
                _defenceLastTime = Time.time;
                if (RandomizeDefenceError() == NodeState.FAILURE)
                {
                    if (_ai.myCharacter.grounded)
                    {
                        _inputController.Jump();
                        Debug.Log("ERROR IN DEFENCE");
                    }
                    return NodeState.RUNNING;
                }
            }

            if (Time.time - _attackLastTime > _attackCooldown)
            {
                Random.Range(0f, 1f);
                // Two successive weighted rolls choose the action. FAILURE then FAILURE fires a
                // curve attack, but only while grounded. FAILURE then RUNNING fires a weighted
                // random attack type. A first roll of RUNNING skips attacking and falls through to
                // the facing check below.
                if (RandomizeAttackError() == NodeState.FAILURE)
                {
                    if (RandomizeAttackError() == NodeState.FAILURE)
                    {
                        if (_ai.myCharacter.grounded)
                        {
                            Debug.Log("AI CURVE ATTACK");
                            _ai.myCharacter.equippedWeapon.Attack(Weapon.AttackType.CurveAttack);
                        }

                        // The cooldown restarts even when the curve attack was skipped because the
                        // character was airborne.
                        _attackLastTime = Time.time;
                    }
                    else
                    {
                        // The int from RandomizeBetweenAttackTypes is cast straight to
                        // Weapon.AttackType, so this relies on 0 and 1 being members of that enum.
                        _ai.myCharacter.equippedWeapon.Attack((Weapon.AttackType)RandomizeBetweenAttackTypes());

                        _attackLastTime = Time.time;
                    }

                    return NodeState.RUNNING;
                }
            }
        }

        if (Mathf.Abs(_ai.transform.rotation.y - 1) > 0.1f && _ai.transform.position.x > 12f)
        {
            return NodeState.FAILURE;
        }


        return NodeState.RUNNING;
    }

    /// <summary>
    /// Makes a weighted pick between FAILURE and RUNNING, with the defence error percentage as the
    /// weight.
    /// </summary>
    private NodeState RandomizeDefenceError()
    {
        return RandomPick.Pick(NodeState.FAILURE, _defenceError, NodeState.RUNNING);
    }

    private NodeState RandomizeAttackError()
    {
        return RandomPick.Pick(NodeState.FAILURE, _attackError, NodeState.RUNNING);
    }

    private int RandomizeBetweenAttackTypes()
    {
        // Picks 0 (basic) or 1 (curve), weighted by 0.7.
        return RandomPick.Pick(0, 0.7f, 1);
    }
}
