using UnityEngine;

namespace Dravidor.DrariRia.State
{
    public class MainMenuState : StateMachineBehaviour
    {

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            // Forces a collection whenever the menu is entered, outside of play.
            System.GC.Collect();
        }
    }
}
