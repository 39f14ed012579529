using UnityEngine;

namespace Dravidor.DrariRia.State.GameState
{
    public class InitializationState : StateMachineBehaviour
    {

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Moves on straight away; the animator must have an "InitDone" trigger.
            base.OnStateEnter(animator, stateInfo, layerIndex);
            animator.SetTrigger("InitDone");
        }
    }
}
