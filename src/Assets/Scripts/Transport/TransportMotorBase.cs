using UnityEngine;
using Assets.Scripts.Lib.Transport;

//Основной класс для TransportMotor
//Включает всю логику движения транспорта
public abstract class TransportMotorBase : MonoBehaviour {
    //Ссылка на транспорт
    protected Transport transport;

    //Ссылка на очередь
    protected TransportQueue queue;

    //Инициализация
    public virtual void Init(Transport transport, TransportQueue transportQueue) {
        //Сохранение ссылок
        this.transport = transport;
        // Subclasses that override Init must call this first, since Enter, Leave and the callbacks
        // all dereference transport and queue.
        queue = transportQueue;
    }

    //Метод для въезда на парковку
    public abstract void Enter();

    //Метод для выезда с парковки
    public abstract void Leave();

    //Метод для дергания транспорта
    public abstract void Jerk();

    //Остановка любых текущих интерполяций
    public abstract void HaltMovement();
}
