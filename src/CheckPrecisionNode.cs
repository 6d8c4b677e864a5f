using GeneralTools.Randomize;
using UnityEngine;

/// <summary>
/// Random gate that succeeds with the weight randomReference. decisionLag and lastTime are stored
/// but not read.
/// </summary>
public class CheckPrecisionNode : Node
{
    private float randomReference;
    private float rand;
    private float decisionLag;
    private float lastTime;


    public CheckPrecisionNode(float randomReference ,float decisionLag)
    {
        this.randomReference = randomReference;
        this.decisionLag = decisionLag;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        if (RandomPick.Pick(0, randomReference, 1) == 0)
        {
            Debug.Log(ToString());
            return NodeState.SUCCESS;
        }

        return NodeState.FAILURE;

    }
}
