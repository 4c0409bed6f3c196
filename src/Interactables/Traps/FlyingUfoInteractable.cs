/*
 * Moves a UFO back and forth across the scene and, on a random pass, stages a landing event.
 * StartRandomFly places it off one side at a random z with a random waiting delay, and Update
 * flies it across until x passes ±90 and the next pass starts. With probability chance, StartEvent
 * instead puts it 20 units short of its landing spot; Update glides it in and calls OpenDor, which
 * enables the teleport shortcut and light. Hide toggles the UFO, and showAndFlyAway shuts the
 * teleport and sends the UFO away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using Interactables.Shortcuts;
using Interactables.Base;


namespace Interactables.Traps
{
    public class FlyingUfoInteractable : MonoBehaviour
    {
        public List<UnityEvent> OnStartComing = new List<UnityEvent>();
        public List<UnityEvent> OnStartEndEvents = new List<UnityEvent>();
        public List<UnityEvent> FlyOffEvent = new List<UnityEvent>();

        public LevelShortcut teleport;
        
        public GameObject light;
        public GameObject interactableObjects;
        private List<InteractableObject> ioList;

        private Vector3 landingPosition;
        private float randomz;

        private bool isEventGouing;
        private bool doorOpened;
        private bool flyAway;
        private bool firstFly;

        public float dellayMax = 3;
        public float dellayMin = 10;
        public float chance = 0.3f;
        public int startOffsetX = 80; 

        private float moveSpeed = 15.5f;
        private float randomDir = 1;
        private bool needStart = true;
        private float dellay = -1;
        private bool start = false;
        private void Awake()
        {
            teleport.gameObject.SetActive(false);
            light.SetActive(false);
            // The position at load is the landing spot used by StartEvent and Update.
            landingPosition = gameObject.transform.position;
            StartRandomFly();
            ioList = interactableObjects.GetComponentsInChildren<InteractableObject>().ToList();
        }
        private void EnableInteractable(bool state)
        {
            foreach (var io in ioList)
                if(io != null)
                    io.SetHighlightEnabled(state);
        }
        public void StartRandomFly()
        {
            gameObject.SetActive(true);
            randomz = UnityEngine.Random.Range(-40f, 40f);
            // Passes alternate sides: randomDir starts at 1, so the first pass uses -1, starts at
            // x = 80 with the default startOffsetX and moves along -transform.right.
            randomDir *= -1;
            transform.position = new Vector3(-startOffsetX * randomDir, transform.position.y, randomz);
            // The UFO waits at the start point until this delay runs out, because Update moves it
            // only when dellay is not positive.
            dellay = UnityEngine.Random.Range(dellayMin, dellayMax);
            needStart = false;
            if(UnityEngine.Random.Range(0,1f) < chance && !firstFly)
                StartEvent();
            firstFly = false;
        }
        public void StartEvent()
        {
            if (start)
                return;
            // start is never cleared, so the landing event happens at most once per object.
            start = true;
            transform.position = landingPosition - transform.right * 20;
            isEventGouing = true;
        }
        public void Hide()
        {
            if(gameObject.activeSelf)
            {
                // Hiding a visible UFO costs the player 0.5 physical damage and turns off the
                // child interactables' highlights; calling Hide while hidden brings the UFO back
                // and sends it away.
                EpisodeController.instance.characters.GetPlayerCharacter().health.ReceiveDamage(0.5f, DamageType.PHYSICAL);
                gameObject.SetActive(false);
                EnableInteractable(false);
            }
            else
            {
                showAndFlyAway();
                EnableInteractable(true);
            }
        }
        public void showAndFlyAway()
        {
            gameObject.SetActive(true);
            light.SetActive(false);
            light.SetActive(false);
            teleport.gameObject.SetActive(false);
            teleport.entranceA.io.DestroyHud();
            // Both teleport entrances leave the interactables registry, reversing the registration
            // in OpenDor.
            EpisodeController.instance.interactables.UnregisterInteractable(teleport.entranceA.io);
            teleport.entranceB.io.DestroyHud();
            EpisodeController.instance.interactables.UnregisterInteractable(teleport.entranceB.io);
            foreach (var onEvent in FlyOffEvent)
                if (onEvent != null)
                    onEvent.Invoke();    
            flyAway = true;
            // Sets a three-second pause before Update starts moving the UFO away.
            dellay = 3;
        }
        public void OpenDor()
        {
            teleport.gameObject.SetActive(true);
            // Awake is called by hand after activation, before the entrances are registered.
            teleport.Awake();
            EpisodeController.instance.interactables.RegisterInteractabe(teleport.entranceA.io);
            EpisodeController.instance.interactables.RegisterInteractabe(teleport.entranceB.io);
            light.SetActive(true);
            foreach (var onEvent in OnStartComing)
                if (onEvent != null)
                    onEvent.Invoke();
            doorOpened = true;
        }
        private void Update()
        {
            // The approach runs at a third of moveSpeed, about 5.17 units per second, so 20 units
            // take roughly four seconds; doorOpened then lets OpenDor run only once.
            if (isEventGouing && transform.position.x < landingPosition.x && !flyAway)
                transform.position += transform.right * moveSpeed / 3 * Time.deltaTime;
            else if (isEventGouing && !doorOpened)
                OpenDor();
            // Flying away also uses a third of moveSpeed and stops once x reaches -80.
            if (flyAway && transform.position.x > -80 && dellay <= 0)
                transform.position -= transform.right * moveSpeed / 3 * Time.deltaTime;

            // Random passes stop for good once the event starts, because isEventGouing is never
            // cleared.
            if(dellay > 0)
                dellay -= 1 * Time.deltaTime;
            else if(!isEventGouing)
            {
                // Passes move at the full 15.5 units per second, so with right along x, the 170
                // units from x = 80 to beyond -90 take about 11 seconds.
                transform.position += transform.right * randomDir * moveSpeed * Time.deltaTime;
                if (transform.position.x > 90 || transform.position.x < -90 || needStart)
                    StartRandomFly();
            }
        }
    }
}
