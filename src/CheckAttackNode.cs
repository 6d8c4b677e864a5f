/*
 * Behaviour-tree check that stores transforms, error rates, a cooldown, a range and components
 * looked up on the AI object. Its Evaluate returns SUCCESS on every call without reading any of
 * that stored state.
 */
using UnityEngine;

public class CheckAttackNode : Node
{
    private Transform _defPos;
    private Transform _ai;

    private float _defenceError;
    private float _attackError;
    private float _defenceCoolDown;
    private float lastTime;

    private InputController _inputController;
    private BasicCharacter character;
    private EnemyAI _aiComponent;
    private float _range;

    public CheckAttackNode(Transform ai, Transform defPos, float range, float attackError, float defenceError,float defenceCoolDown,InputController inputController)
    {
        _defPos = defPos;
        _ai = ai;
        _defenceError = defenceError;
        _defenceCoolDown = defenceCoolDown;
        _attackError = attackError;
        _inputController = inputController;
        // Both components are fetched from the AI transform, so that object must carry
        // BasicCharacter and EnemyAI for these fields to hold values.
        character = _ai.GetComponent<BasicCharacter>();
        _aiComponent = _ai.GetComponent<EnemyAI>();
        _range = range;
        lastTime = Time.time;
    }


    public override NodeState Evaluate(object startcourotain)
    {
        return NodeState.SUCCESS;
    }
}
