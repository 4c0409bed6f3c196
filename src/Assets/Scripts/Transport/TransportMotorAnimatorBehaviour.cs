/*
 * Attached to Animator states, it forwards entry into a state to the AnimationTransportMotor on
 * the same GameObject, and hookId chooses whether OnEntered, OnDriveIn or OnLeft runs.
 */
using UnityEngine;

//Компонент для вызова событий анимационного Motor в нужном Animator-состоянии
public class TransportMotorAnimatorBehaviour : StateMachineBehaviour {
    public enum TransportMotorHookId {
        ON_ENTERED,
        ON_LEFT,
        ON_DRIVE_IN
    }

    public TransportMotorHookId hookId;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        //Получение анимационного TransportMotor для данного Animator
        AnimationTransportMotor anMotor = animator.GetComponent<AnimationTransportMotor>();
        // Animators without that motor, such as ones driven by a curve motor, are ignored.
        if (anMotor == null) {
            return;
        }
        
        // Each state carries a single hookId, so each state entry fires exactly one callback.
        switch (hookId) {
            case TransportMotorHookId.ON_ENTERED:
                anMotor.OnEntered();
                break;
            case TransportMotorHookId.ON_DRIVE_IN:
                anMotor.OnDriveIn();
                break;
            case TransportMotorHookId.ON_LEFT:
                anMotor.OnLeft();
                break;
        }
    }
}
