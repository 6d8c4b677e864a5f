// Stand-in for UnityEngine.StateMachineBehaviour: the script an Animator state carries, with the
// state callbacks the game overrides. The Animator stand-in runs no state machine, so nothing calls
// them unless the Animator is taught to.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
