using UnityEngine;

namespace Dravidor.DrariRia.State.GameState
{
    public class PauseState : StateMachineBehaviour
    {
        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            // Stops scaled time, including WaitForSeconds and Time.deltaTime driven animation.
            Time.timeScale = 0.0f;
        }
        
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // Restores normal speed; any other time scale in use is overwritten.
            Time.timeScale = 1.0f;
        }
    }
}
