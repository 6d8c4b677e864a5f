/*
 * Switches the AI's shared inDefenceMode flag on. Once the flag is set, this node reports RUNNING
 * on every later evaluation and never clears it. Otherwise at most one weighted roll per cooldown
 * can set it, and a missed roll or an evaluation inside the cooldown clears the flag and returns
 * FAILURE.
 */
using GeneralTools.Randomize;
using UnityEngine;

public class CheckStrDefencePercentage : Node
{
    private EnemyAI _ai;

    private float _defenceModePercentage;

    private float _cooldown;

    private float rand;
    private float lastTime;
    private bool lastDefenceMode;


    public CheckStrDefencePercentage(EnemyAI ai, float defenceModePercentage, float cooldown)
    {
        _ai = ai;
        _defenceModePercentage = defenceModePercentage;
        _cooldown = cooldown;
        // Starting lastTime at 0 lets the first roll happen as soon as Time.time reaches the
        // cooldown.
        lastTime = 0;
        lastDefenceMode = !_ai.inDefenceMode;
    }


    public override NodeState Evaluate(object startcourotain)
    {
        if (_ai.inDefenceMode)
        {
            return NodeState.RUNNING;
        }

        if (Time.time - lastTime >= _cooldown)
        {
           
            lastTime = Time.time;
            if (Randomize() == 0)
            {

                _ai.inDefenceMode = true;
                return NodeState.RUNNING;
            }
        }

        _ai.inDefenceMode = false;
        return NodeState.FAILURE;
    }


    private int Randomize()
    {
        return RandomPick.Pick(0,_defenceModePercentage,1);
    }
}
