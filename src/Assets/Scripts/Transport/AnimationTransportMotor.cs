/*
 * Moves a transport by parenting it under child transforms of this motor object and driving an
 * Animator with Enter, Exit and Jerk triggers. Init finds or creates the TransportRoot and
 * TransportAir children and caches the Animator, so it has to run before Enter. A ground transport
 * claims a parking slot, the motor object jumps to that slot, and the animation carries the
 * transport. A transport whose name contains "Helicopter" is placed at the queue's helicopter
 * entrance under TransportAir instead. Animator states call back through
 * TransportMotorAnimatorBehaviour into OnEntered, OnDriveIn and OnLeft, which publish episode
 * messages, refresh the navigation graph and release the slot.
 */
using TinyMessenger.Messages;
using UnityEngine;
using Assets.Scripts.Lib.Transport;

//Основанный на UnityEngine.Animator Motor для Transport
public class AnimationTransportMotor : TransportMotorBase {
    private TransportQueue.ParkingSlot parkingSlot;

    private Transform transportRoot;
    private Transform transportAir;
    private Animator animator;

    public override void Init(Transport transport, TransportQueue transportQueue) {
        base.Init(transport, transportQueue);

        //Создание (если еще не существует) дочерней модели для ТС
        gameObject.FindOrCreateChildTransform("TransportRoot", ref transportRoot);
        gameObject.FindOrCreateChildTransform("TransportAir", ref transportAir);
        animator = GetComponent<Animator>();
    }

    public override void Enter() {
        //Отправка транспорта дальше
        if (transport.name.Contains("Helicopter")) {
            //Если на сцене еще нет точки входа для вертолета
            if (queue.entranceHelicopter == null) {
                // Without a helicopter entrance in the scene the transport is left where it is and
                // nothing else happens.
                return;
            }

            transport.transform.position = queue.entranceHelicopter.position;
            transport.transform.SetParent(transportAir, true);
            transport.transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        else {
            //Создание парковочного кармана
            parkingSlot = queue.GetFreeParkingSlot();
            parkingSlot.transport = transport;

            // The motor object itself moves to the slot, and the transport is zeroed under
            // TransportRoot, so the animated child carries it relative to the slot.
            transform.position = parkingSlot.position.position;
            transport.transform.parent = transportRoot;
            transport.transform.localPosition = Vector3.zero;
            transport.transform.localRotation = Quaternion.Euler(0, 90, 0);
            animator.SetTrigger("Enter");

            if (transport.damageTrigger != null) {
                transport.damageTrigger.Activate();
            }
        }
    }

    public override void HaltMovement() {
        // Unparenting keeps the transport's current world pose, so it stops following the animated
        // children.
        transport.transform.parent = null;
    }

    public override void Leave() {
        if (transport.damageTrigger != null) {
            transport.damageTrigger.Activate();
        }

        animator.SetTrigger("Exit");
    }

    public override void Jerk() {
        //Дергание
        animator.SetTrigger("Jerk");
    }

    public void OnJerk() {
        transport.navigationObstacle.UpdateGraph();
    }

    public void OnEntered() {
        Messenger.episode.Publish(new TransportArrivedMessage(transport));
        transport.navigationObstacle.UpdateGraph();

        if (transport.damageTrigger != null) {
            transport.damageTrigger.Deactivate();
        }
    }

    internal void OnDriveIn() {
        Messenger.episode.Publish(new TransportDriveInSlotMessage(transport));
    }

    public void OnLeft() {
        Messenger.episode.Publish(new TransportLeftMessage(transport));

        if (transport.damageTrigger != null) {
            transport.damageTrigger.Deactivate();
        }

        transport.navigationObstacle.UpdateGraph();
        // Frees the slot taken in Enter so that GetFreeParkingSlot can hand it to a later
        // transport.
        parkingSlot.transport = null;
    }
}
