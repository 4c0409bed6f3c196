/*
 * Drives the train arrival flow from Animator states. Entering the idle-at-station state reports
 * arrival and turns the damage trigger off. Leaving move-in turns the trigger on and spawns
 * actors. Entering move-out turns it on, and leaving move-out sends the train into the tunnel. It
 * uses the SubwayTrainArrivalController on the Animator's GameObject.
 */
using UnityEngine;

public class SubwayTrainAnimationBehaviour : StateMachineBehaviour {
    SubwayTrainArrivalController trainArrivalController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Ensure(animator);
        // IsName compares against the Animator state's name. If a state is renamed in the
        // Animator, it no longer matches and its branch stops running.
        if (stateInfo.IsName("anim_subwayIdleStation")) {
			 trainArrivalController.OnTrainArrived();
            trainArrivalController.ActiveDamageTrigger(false);
            Debug.Log("SubwayTrainAnimationBehaviour");
        }

        if (stateInfo.IsName("anim_subwayMoveOut")) {
            trainArrivalController.ActiveDamageTrigger(true);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Ensure(animator);
        if (stateInfo.IsName("anim_subwayMoveIn")) {
            trainArrivalController.ActiveDamageTrigger(true);
            trainArrivalController.SpawnActorsOnStation();
        }

        if (stateInfo.IsName("anim_subwayMoveOut")) {
            trainArrivalController.TrainMoveInTunnel();
        }
	}

    /// <summary>
    /// Looks up the controller on the first callback and caches it, so later callbacks skip
    /// GetComponent.
    /// </summary>
    void Ensure(Animator animator) {
        if (trainArrivalController == null) {
            trainArrivalController = animator.gameObject.GetComponent<SubwayTrainArrivalController>();
        }
    }
}
