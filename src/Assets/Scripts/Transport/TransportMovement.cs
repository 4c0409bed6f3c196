/*
 * Gives a transport a single front end to its motor. Init instantiates a motor from a prefab and
 * reads the transport type from a DriveInteraction child. Enter, Leave and Jerk forward to the
 * motor while playing engine and siren sounds on the motor object. Between Enter and Finish,
 * Update starts tire decals on each Drawer every frame. Finish stops audio and movement, ends the
 * decals and destroys the motor component.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interactables.Other;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.Lib.Transport;

public class TransportMovement : TransportBase {
    //Ссылки на путевые точки транспорта
    public List<Drawer> tireList = new List<Drawer>();

    //Ссылка на конкретный перемещатель для данного транспорта
    private TransportMotorBase transportMotor;
    private bool isDrawing;

    public List<UnityEvent> OnLeave;
    /// <summary>
    /// Stays None when there is no DriveInteraction child, and in that case Enter plays no siren.
    /// </summary>
    private DriveTransportInteractable.TransportTypeE _transportType = DriveTransportInteractable.TransportTypeE.None;

    public void Init(TransportQueue transportQueue, GameObject transportMotorPrefab) {
        //Создать объект, отвечающий за перемещение транспорта
        GameObject motorObj = Instantiate(transportMotorPrefab);

        //Сохранить нужный компонент
        transportMotor = motorObj.GetComponent<TransportMotorBase>();

        //Инициализировать перемещатель
        transportMotor.Init(transport, transportQueue);

        Transform des = transform.Find("DriveInteraction");

        if (des != null) {
            _transportType = des.GetComponent<DriveTransportInteractable>().transportType;
        }
    }

    public void Enter() {
        AppController.instance.audio.Play(transportMotor.gameObject, AudioBank.AudioSample.Car_Engine, true);
        //Вызвать метод въезда на парковку перемещателя
        transportMotor.Enter();

        // Set after the motor has been told to enter, so decals begin on the next Update.
        isDrawing = true;

        // Set car sound from Audio Bank
        if (_transportType == DriveTransportInteractable.TransportTypeE.Police)
            AppController.instance.audio.Play(transportMotor.gameObject, AudioBank.AudioSample.Siren_Police, true);
        else if (_transportType == DriveTransportInteractable.TransportTypeE.Ambulance)
            AppController.instance.audio.Play(transportMotor.gameObject, AudioBank.AudioSample.Siren_Ambulance, true);
    }

    public void DriveIn() {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Car_Stops, transportMotor.transform.position);
    }

    public void Arrived() {
    }

    public void Leave() {
        AppController.instance.audio.Play(transportMotor.gameObject, AudioBank.AudioSample.Car_Starts, true);
        //Вызвать метод выезда с парковки перемещателя
        transportMotor.Leave();


        //Вызвать заготовленные события
        OnLeave.ForEach(e => e.Invoke());
    }

    public void Jerk() {
        transportMotor.Jerk();
    }

    public void Update() {
        if (isDrawing) {
            // BeginLineDecal is called on every frame while driving, not just once.
            tireList.ForEach(e => e.BeginLineDecal(DecalFXObj.DecalE.Tire));
        }
    }

    public void Finish() {
        AppController.instance.audio.StopAllObjAudio(transportMotor.gameObject);

        //Остановка всех корутин перемещения
        transportMotor.HaltMovement();

        isDrawing = false;
        // Decals stop after HaltMovement, so the trail ends where the transport was halted.
        tireList.ForEach(e => e.StopLineDecal());

        Destroy(transportMotor);
    }
}
