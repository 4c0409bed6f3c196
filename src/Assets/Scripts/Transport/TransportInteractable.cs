/*
 * Collects every InteractableObject under the transport, initialises each one and registers it
 * with the episode's interactables. Finish unregisters that same cached array, so Init has to run
 * first.
 */
using Interactables.Base;
using UnityEngine;
using Assets.Scripts.Lib.Transport;

public class TransportInteractable : TransportBase {
    //Список всех интерактивных объектов из дочеренних объектов транспорта
    private InteractableObject[] interactablesList;

    public void Init() {
        //Инициализация интерактивных объектов
        interactablesList = GetComponentsInChildren<InteractableObject>();
        foreach (InteractableObject e in interactablesList) {
            e.Init();
            EpisodeController.instance.interactables.RegisterInteractabe(e);
        }
    }

    public void Finish() {
        foreach (InteractableObject e in interactablesList)
            EpisodeController.instance.interactables.UnregisterInteractable(e);
    }
}
