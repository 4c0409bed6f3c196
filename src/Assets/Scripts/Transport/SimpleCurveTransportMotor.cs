/*
 * Drives a transport along the x axis from the queue entrance to a parking slot, and from there to
 * the exit, using coroutines whose progress is shaped by animation curves. EnterCor waits frame by
 * frame until a slot is free, claims it, interpolates to it, sets entered and publishes the
 * arrival. Leave starts LeaveCor only after that flag is set. LeaveCor waits until the queue
 * allows leaving, moves to the exit, then frees the slot and publishes the departure. HaltMovement
 * stops whichever coroutine is running.
 */
using System.Collections;
using System.Collections.Generic;
using TinyMessenger.Messages;
using UnityEngine;
using Assets.Scripts.Lib.Transport;

public class SimpleCurveTransportMotor : TransportMotorBase {
    public float enterTime;
    public AnimationCurve enterCurve;

    public float leaveTime;
    public AnimationCurve leaveCurve;

    private TransportQueue transportQueue;

    private TransportQueue.ParkingSlot parkingSlot;
    private bool entered;

    public override void Init(Transport transport, TransportQueue transportQueue) {
        base.Init(transport, transportQueue);
        this.transportQueue = transportQueue;
    }

    public override void Enter() {
        //Отправка транспорта дальше
        transport.transform.position = transportQueue.entrance.position;

        StartCoroutine(EnterCor());
    }

    private IEnumerator EnterCor() {
        transport.damageTrigger.Activate();
        
        //Попытаться захватить слот на парковке - если все слоты заняты, ожидать освобождения
        parkingSlot = transportQueue.GetFreeParkingSlot();
        while (parkingSlot == null) {
            yield return null;
            parkingSlot = transportQueue.GetFreeParkingSlot();
        }

        parkingSlot.transport = transport;

        //Повернуться к парковочному слоту
        transport.transform.LookAt(parkingSlot.position.position);

        //Проехать к месту парковки
        float startTime = Time.time;
        // Progress is elapsed time over enterTime, mapped through enterCurve. With entrance x 0,
        // slot x 10 and enterTime 2, at 1 s a curve value of 0.5 places the transport at x 5. Only
        // x changes, so y and z stay at the entrance's values, and the last frame before the time
        // runs out is the final position.
        while (Time.time - startTime < enterTime) {
            float percentX = (Time.time - startTime) / enterTime;
            float xPercent = enterCurve.Evaluate(percentX);

            float xpos = (parkingSlot.position.position.x - transportQueue.entrance.position.x) * xPercent;
            transport.transform.position = transportQueue.entrance.position + new Vector3(xpos, 0, 0);

            yield return null;
        }

        transport.damageTrigger.Deactivate();
        entered = true;

        transport.navigationObstacle.UpdateGraph();
        Messenger.episode.Publish(new TransportArrivedMessage(transport));
    }

    public override void Leave() {
        // Before arrival there is no claimed slot to leave from, so the call is dropped rather
        // than deferred.
        if (!entered) {
            return;
        }
        StartCoroutine(LeaveCor());
    }

    public override void Jerk() {
        //Дергание
    }

    public override void HaltMovement() {
        StopAllCoroutines();
    }

    public IEnumerator LeaveCor() {
        //Ожидать пока из транспорт сможет уехать
        while (!transportQueue.IsCanLeave(transport)) {
            yield return null;
        }

        transport.damageTrigger.Activate();

        float startTime = Time.time;
        while (Time.time - startTime < leaveTime) {
            float percentX = (Time.time - startTime) / leaveTime;
            float xPercent = leaveCurve.Evaluate(percentX);

            float xpos = (transportQueue.exit.position.x - parkingSlot.position.position.x) * xPercent;
            transport.transform.position = parkingSlot.position.position + new Vector3(xpos, 0, 0);

            // While leaving, the obstacle refreshes the graph every frame; on entry it refreshes
            // only once, on arrival.
            transport.navigationObstacle.UpdateGraph();

            yield return null;
        }

        // Releasing the slot and clearing entered only after the drive-out lets the next transport
        // take the slot.
        parkingSlot.transport = null;
        entered = false;
        Messenger.episode.Publish(new TransportLeftMessage(transport));
    }
}
