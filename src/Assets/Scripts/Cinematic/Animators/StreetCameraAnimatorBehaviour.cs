/*
 * Animator state behaviour that opens the main menu through MainMenuController whenever its state
 * is entered; leaving the state does nothing.
 */
using UnityEngine;

namespace Characters.Shared.AnimatorBehaviours
{
    public class StreetCameraAnimatorBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            MainMenuController.instance.ShowMainMenu();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
        }
    }
}
