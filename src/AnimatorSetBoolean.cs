/*
 * Forces an Animator bool parameter to a fixed value on every update frame while the attached
 * animator state runs.
 */
using UnityEngine;

public class AnimatorSetBoolean : StateMachineBehaviour
{ 
    public bool result;
    public string parameterName;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(parameterName, result);
    }
}
