/*
 * Spawns and tracks game events under an "_Events" child, driven by episode messages subscribed in
 * Init. Police reports, body counts and carpet messages lead to the Call methods. Each Call method
 * instantiates a prefab, records it in activeEvents and a typed slot, then calls Init and
 * StartEvent. While a police, ambulance or helicopter event runs, its slot blocks a second one.
 * OnEventEnded clears the slot and destroys the event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using TinyMessenger;
using UnityEngine;

public class EpisodeControllerEvents : EpisodeControllerBase
{
    public bool disablePoliceEvent;
    public List<GameObject> policeEventPrefabs;

    public bool disableAmbulanceEvent;
    public List<GameObject> ambulanceEventPrefabs;

    public List<GameObject> helicopterEventPrefabs;

    public GameObject carpetEventPrefab;

    public TransportQueue transportQueue;
    public HelicopterQueue helicopterQueue;
    public CarpetQueue carpetQueue;

    Transform eventsRoot;
    readonly List<EventBase> activeEvents = new List<EventBase>();

    TinyMessageSubscriptionToken policeToken;
    TinyMessageSubscriptionToken ambulanceToken;

    public PoliceEvent policeEvent { get; private set; }
    public EventBase helicopterEvent { get; private set; }

    public EventBase ambulanceEvent { get; private set; }

    public EventBase carpetEvent { get; private set; }

    public float copDefaultCooldown = 40;
    public float copCooldownIncrement = 7;

    float currentPoliceEventCooldown;

    public int ambulanceBodyLimit = 3;

    FSMOwner levelFsmOwner;

    int bodyCount = 0;
    int policeBodyCount = 0;

    public bool PoliceSpawned;

    private bool _callSpecialPolice = false;


    public bool policeCall = false;
    private bool policeCalledAchievement = false;
    private bool bouncerAttackedAchievement = false;
    public void Init() {
        // Init resets the default police cooldown to 40, replacing any value set on the component.
        copDefaultCooldown = 40;
        policeBodyCount = 0;

        MonoBehaviourExtensions.FindOrCreateChildTransform(gameObject, "_Events", ref eventsRoot, Vector3.zero);

        levelFsmOwner = gameObject.GetComponent<FSMOwner>();
        if(levelFsmOwner == null)  {
            levelFsmOwner = gameObject.AddComponent<FSMOwner>();
        }

        transportQueue.Init();
        if(helicopterQueue != null) {
            helicopterQueue.Init();
        }

        currentPoliceEventCooldown = copDefaultCooldown;
        PoliceSpawned = false;

        if(!disablePoliceEvent) {
            // A police report either adds a report task to the current police event, creating one
            // if needed, or, once ActivateEventSpecialPolice has armed it, spawns the special
            // police instead.
            Messenger.episode.Subscribe<PoliceReportMessage>((PoliceReportMessage message) => {
                if (!_callSpecialPolice) {

                    CallPolice().CreateReportTask(message);
                } else {
                    CallSpecialPoliceEvent();
                }
            });
        } else {
            // With police disabled, reports only raise policeCall and spawn nothing.
            Messenger.episode.Subscribe<PoliceReportMessage>((PoliceReportMessage message) => {
                policeCall = true;
            });
        }

        Messenger.episode.Subscribe<CarpetMessage>((CarpetMessage message) => {
          CallCarpet();

            });


        if(!disableAmbulanceEvent) {
            Messenger.episode.Subscribe<BodyCountedMessage>((BodyCountedMessage message) => {
                // With the default limit of 3, every third body message calls an ambulance; the
                // counter resets even when CallAmbulance returns early because one is already
                // running.
                bodyCount++;
                if(bodyCount >= ambulanceBodyLimit) {
                    CallAmbulance();
                    bodyCount = 0;
                }
            });
        }

        Messenger.episode.Subscribe<PoliceBodyCountedMessage>((PoliceBodyCountedMessage message) => {
            policeBodyCount++;
        });

        // Random.Range(0, 100) yields 0 to 99, so the <= 20 test passes for 21 of 100 values,
        // about a 21% chance of a timed carpet.
        int chance = Random.Range(0, 100);
        if (chance <= _chance) {
            StartCoroutine(ChanceCallCarpet());
        }

        policeCalledAchievement = false;
        bouncerAttackedAchievement = false;
    }
    int _chance = 20;
    IEnumerator ChanceCallCarpet() {
        // The int maximum is excluded, so the wait is 120 to 299 seconds.
        int timeToStart = Random.Range(120, 300);
        yield return new WaitForSeconds(timeToStart);
        CallCarpet();
    }

    public void Launch() {
    }

    public void CallCarpet() {
        // Unlike the ambulance and helicopter, an existing carpet event doesn't prevent another,
        // so carpetEvent refers to the most recent one.
        if(carpetEventPrefab == null || EpisodeController.instance.events.carpetQueue == null) {
            return;
        }
        EventBase carpetEvent = (Instantiate(carpetEventPrefab, eventsRoot) ).GetComponent<EventBase>();
        activeEvents.Add(carpetEvent);

        this.carpetEvent = carpetEvent;

        this.carpetEvent.Init();
        this.carpetEvent.StartEvent();
    }

    public void CallAmbulance() {
        if(this.ambulanceEvent != null || !ambulanceEventPrefabs.Any()) {
            return;
        }

        EventBase ambulanceEvent = (Instantiate(ambulanceEventPrefabs[0], eventsRoot) ).GetComponent<EventBase>();
        activeEvents.Add(ambulanceEvent);

        this.ambulanceEvent = ambulanceEvent;

        TransportEvent te = this.ambulanceEvent.GetComponent<TransportEvent>();
        if(te != null) {
            // Each arrival rebuilds the medic spawn list through UpdateMedicSpawnCount.
            te.onTransportArrivedDel += UpdateMedicSpawnCount;
        }

        ambulanceEvent.Init();
        ambulanceEvent.StartEvent();
    }

    private void UpdateMedicSpawnCount() {
        TransportEvent te = this.ambulanceEvent.GetComponent<TransportEvent>();
        // The first spawn entry is repeated once per character tagged REPORTED: 4 reported
        // characters give 4 medics, none gives an empty list.
        GameObject oneAmbulanceMed =  te.charactersToSpawn[0] ;
        int newChars = EpisodeController.instance.characters.GetAllCharactersWithTag("REPORTED").Count();
        te.charactersToSpawn =  Enumerable.Repeat(oneAmbulanceMed, newChars).ToList();
        Debug.Log("UpdateMedicSpawnCount " + newChars);
    }

    private void CallSpecialPoliceEvent() {
        // The achievement flag is set even when no second police prefab exists, and
        // _callSpecialPolice stays armed until a special event actually spawns.
        policeCalledAchievement = true;
        if(policeEventPrefabs.Count < 2 || policeEventPrefabs[1] == null) {
            return;
        }

        // The special event isn't stored in policeEvent, so it doesn't stop regular police from
        // spawning and OnEventEnded only removes it from activeEvents.
        TransportEvent specialPoliceEvent = (Instantiate(policeEventPrefabs[1], eventsRoot) ).GetComponent<TransportEvent>();
        activeEvents.Add(specialPoliceEvent);

        specialPoliceEvent.Init();
        specialPoliceEvent.StartEvent();
        _callSpecialPolice = false;
    }

    public void ActivateEventSpecialPolice() {
        _callSpecialPolice = true;
    }

    public void CallHelicopter() {
        if(this.helicopterEvent != null || !helicopterEventPrefabs.Any()) {
            return;
        }
        EventBase helicopterEvent = (Instantiate(helicopterEventPrefabs[0], eventsRoot) ).GetComponent<EventBase>();
        Debug.Log("helicopterEventPrefabs[0]: " + helicopterEventPrefabs[0]);
        Debug.Log("newEvent: " + helicopterEvent);

        activeEvents.Add(helicopterEvent);

        this.helicopterEvent = helicopterEvent;
        this.helicopterEvent.Init();
        this.helicopterEvent.StartEvent();

        Debug.Log("[EVENTS] - Helicopter Event Started ");
    }

    public PoliceEvent CallPolice() {
        policeCalledAchievement = true;
        // A running police event is reused, so further reports add tasks to it rather than
        // spawning another.
        if(this.policeEvent != null) {
            PoliceSpawned = true;
            return this.policeEvent;
        }

        // The third police body message since the last reset also brings a helicopter, which
        // CallHelicopter skips if one is already running.
        if(policeBodyCount > 2) {
            CallHelicopter();
            policeBodyCount = 0;
        }

        PoliceEvent policeEvent = (Instantiate(policeEventPrefabs[0], eventsRoot) ).GetComponent<PoliceEvent>();
        AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Police_Arrive);
        activeEvents.Add(policeEvent);

        this.policeEvent = policeEvent;

        this.policeEvent.Init();
        this.policeEvent.SetupCooldown(currentPoliceEventCooldown);
        this.policeEvent.StartEvent();

        // Each new police event gets a longer cooldown: with an increment of 7, cooldowns go 40,
        // 57.5, 75 and so on.
        currentPoliceEventCooldown += copCooldownIncrement*2.5f;
        Debug.Log("[EVENTS] - Police Event Started ");

        return policeEvent;
    }

    public bool GetIfPoliceCalledAchievement() {
        // Both achievement getters return the inverted flag, so true means the police haven't been
        // called since Init.
        return !policeCalledAchievement;
    }

    public bool GetBouncerAttackedAchievement() {
        return !bouncerAttackedAchievement;
    }

    public void SetBouncerAttackedAchievement() {
        bouncerAttackedAchievement = true;
    }

    public void SendEventToFsmOwners<T>(string eventName, T value) {
        Graph.SendGlobalEvent(eventName, value);
    }

    public bool IsBodyLimitReached() {
        // Counts only dead bodies tagged REPORTED, so unreported bodies never reach the limit.
        return EpisodeController.instance.characters.GetAllDeadBodies().Count(b => PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(b.gameObject, "REPORTED")) >= ambulanceBodyLimit;
    }

    public void StartEvent(GameObject eventGo) {
        Debug.Log("[EVENTS] - Event Started " + eventGo.name);
        // Generic events go only into activeEvents, with no typed slot limiting how many run at
        // once.
        EventBase eventBase = (Instantiate(eventGo, eventsRoot) ).GetComponent<EventBase>();
        activeEvents.Add(eventBase);

        eventBase.Init();
        eventBase.StartEvent();
    }


    public void OnEventEnded(EventBase endedEvent) {

        activeEvents.Remove(endedEvent);

        // Clearing the matching slot is what lets the corresponding Call method spawn a new event
        // of that type.
        if(policeEvent == endedEvent) {
            policeEvent = null;
        }

        if(ambulanceEvent == endedEvent) {
            ambulanceEvent = null;
        }

        if(helicopterEvent == endedEvent) {
            helicopterEvent = null;
        }

        if(this.carpetEvent == endedEvent) {
            this.carpetEvent = null;
            // Stopping every coroutine here also cancels a pending ChanceCallCarpet, so no timed
            // carpet follows an ended carpet event.
            this.StopAllCoroutines();
        }

        Debug.Log("[EVENTS] - Event Ended " + endedEvent.name);
        Destroy(endedEvent.gameObject);
    }
}
