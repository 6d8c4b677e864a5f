/*
 * Uses the right goal-blocker item through the AI's ItemController on each evaluation and reports
 * SUCCESS.
 */
using UnityEngine;

public class UseGoalBlockerNode : Node
{
    private EnemyAI _ai;
    private ItemController _itemController;

    private bool isGoalBlockerUsed;

    public UseGoalBlockerNode(EnemyAI ai)
    {
        _ai = ai;
        _itemController = _ai.itemController;
        // The handler sets a local flag when the item event fires; Evaluate does not read that
        // flag.
        _itemController.onRightGoalBlockerItem += () => isGoalBlockerUsed = true;
    }
    public override NodeState Evaluate(object startcourotain)
    {
        _itemController.UseRightGoalBlocker();
        
        return NodeState.SUCCESS;
    }
}
