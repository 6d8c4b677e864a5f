/*
 * Decides, after a delay, whether the AI uses a goal-blocker item, with the number of uses capped.
 * When score conditions call SetGoalBlocker, the random outcome is stored and FAILURE is returned
 * until the lag has passed. The stored outcome is then returned once, and a SUCCESS spends one
 * use. The AI's shared isGoalBlockerUsed flag blocks any new roll while it is set.
 */
using GeneralTools.Randomize;
using UnityEngine;

public class CheckGoalBlockerNode : Node
{
    private EnemyAI _ai;

    private int _maxNumber;

    private int _currentNumber;


    private float _probabilityPercentage;

    private NodeState _state;

    private bool _isSet;
    private float _lagTime;
    private float _lag;
    private ScoreBoard _scoreBoard;

    public CheckGoalBlockerNode(EnemyAI ai, float probabilityPercentage, int goalBlockerNumber, float lag,ScoreBoard scoreboard)
    {
        _ai = ai;
        _maxNumber = goalBlockerNumber;
        _currentNumber = _maxNumber;
        _probabilityPercentage = probabilityPercentage;
        // The lag is drawn once per node between 0.5 and the given lag, so every decision this
        // node makes waits the same delay.
        _lag = Random.Range(0.5f, lag);
        _lagTime = Time.time;
        _scoreBoard = scoreboard;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        // While a decision is pending, callers see FAILURE. For example, with _lag 1.2 and a
        // decision made at t=10, the outcome is first returned on an evaluation after t=11.2.
        if (_isSet)
        {
            if (Time.time - _lagTime > _lag)
            {
                _isSet = false;
                if (_state == NodeState.SUCCESS)
                {
                        _currentNumber--;
                        // The clamp keeps the count within 0 and _maxNumber after the decrement.
                        _currentNumber = Mathf.Clamp(_currentNumber, 0, _maxNumber);
                }
                
                return _state;
            }

            else return NodeState.FAILURE;
        }

        if (_currentNumber == 0)
        {
            return NodeState.FAILURE;
        }

        if (!_ai.isGoalBlockerUsed)
        {
            // A roll is triggered when the goal difference is exactly plus or minus 2 or the score
            // is tied. Otherwise it happens only late in the match, with the timer below 30, when
            // goalDifference exceeds 2.
            if (Mathf.Abs(_ai.goalDifference) == 2 || _ai.goalDifference == 0)
            {
                SetGoalBlocker();
            }
            else
            {
                if (_scoreBoard != null)
                {

                    if (_scoreBoard.Timer < 30 && _ai.goalDifference > 2)
                    {
                        SetGoalBlocker();
                    }
                    
                }
            }
        }

        return NodeState.FAILURE;
    }


    private void SetGoalBlocker()
    {
        // The outcome is chosen now but revealed only after the lag. Setting isGoalBlockerUsed
        // here stops another roll while the flag stays set.
        _state = RandomPick.Pick<NodeState>(NodeState.SUCCESS, _probabilityPercentage,NodeState.FAILURE);
        _isSet = true;
        _ai.isGoalBlockerUsed = true;
        _lagTime = Time.time;
    }
}
