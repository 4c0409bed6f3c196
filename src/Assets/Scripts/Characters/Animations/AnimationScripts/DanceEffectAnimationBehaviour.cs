/*
 * While the animator is in the state that carries this behaviour, a "DanceEffect" object found
 * under the animator's parent is switched on. It is switched off again when the state is left. If
 * no such object is found, nothing happens.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class DanceEffectAnimatorBehaviour : StateMachineBehaviour
{

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Transform danceEffectTransform = animator.transform.parent.FindChild("DanceEffect");
        if (danceEffectTransform != null)
            danceEffectTransform.gameObject.SetActive(true);
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        Transform danceEffectTransform = animator.transform.parent.FindChild("DanceEffect");
        if (danceEffectTransform != null)
           danceEffectTransform.gameObject.SetActive(false);
    }
}
