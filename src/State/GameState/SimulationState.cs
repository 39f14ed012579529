using UnityEngine;

namespace Dravidor.DrariRia.State.GameState
{
    /// <summary>
    /// Does nothing beyond the base; it serves as a hook for the simulation state in the animator.
    /// </summary>
    public class SimulationState : StateMachineBehaviour
    {

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }
    }
}
