/*
 * Walks actors between the two entrance points of a subway train. A non-player using either
 * entrance registers a TransportableActor with SubwayTrainEntrance, which moves every registered
 * actor toward the opposite entrance each frame and drops it once it has arrived. On arrival the
 * actor's AI behaviour is cleared when it came through entranceA, or set to fsmLeaveStation
 * otherwise.
 */
using Interactables.Base.Interactions;
using Interactables.Base;
using NodeCanvas.StateMachines;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TEST
{
    public class SubwayTrainEntrance : MonoBehaviour
    {
        public SubwayTrainEntranceInteractable entranceA;
        public SubwayTrainEntranceInteractable entranceB;
        public FSM fsmLeaveStation;
        /// <summary>
        /// Holds one entry per actor in motion; RemoveUnfinished makes a second use by the same
        /// actor replace its earlier entry.
        /// </summary>
        List<TransportableActor> list = new List<TransportableActor>();

        bool enterTrain;

        /// <summary>
        /// Using entranceA sends the actor to entranceB with enterTrain true; any other entrance
        /// sends it to entranceA with enterTrain false.
        /// </summary>
        public void UseCallback(GameObject activator, SubwayTrainEntranceInteractable entrance)
        {
            RemoveUnfinished(activator);
            if (entrance == entranceA)
            {
                enterTrain = true;
                entranceA.io.isLocked = false;
                list.Add(new TransportableActor(activator, entranceB.gameObject, fsmLeaveStation, enterTrain));
            }
            else
            {
                enterTrain = false;
                list.Add(new TransportableActor(activator, entranceA.gameObject, fsmLeaveStation, enterTrain));
            }
        }

        void Update()
        {
            list.ForEach(l => l.Update());
            // Arrived entries are removed after the ForEach, so the list is not changed while it
            // is being iterated.
            list.RemoveAll(l => l.arrived);
        }

        public void RemoveUnfinished(GameObject activator)
        {
            list.RemoveAll(l => l.actorToTransport == activator);
        }

    }

    public class TransportableActor
    {
        FSM _fsm;
        bool _changeBehavior;
        public GameObject actorToTransport;
        public GameObject destination;
        public bool arrived;
        bool allowPlayerMovementOnArrival;
        bool isPlayer;

        public TransportableActor(GameObject actorGO, GameObject destinationGO, FSM f, bool state)
        {
            _fsm = f;
            _changeBehavior = state;
            actorToTransport = actorGO;
            destination = destinationGO;
            // A player has movement disabled during the walk; any other actor starts its walk
            // animation.
            isPlayer = actorToTransport.CompareTag("PlayerCharacter");

            if (isPlayer)
            {
                actorToTransport.GetComponent<PlayerCharacterMovement>().SetMovementAllowed(false);
                if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(destination, "SUBWAY_TRAIN_ENTER"))
                {
                    allowPlayerMovementOnArrival = true;
                }
            }
            else
            {
                actorToTransport.GetComponent<Actor>().animations.PlayWalkAnim();
            }
        }
        float time = 0;
        /// <summary>
        /// The actor moves at 2 units/s and arrives within 0.2 units or after 3 s. A start 4 units
        /// away arrives after about 1.9 s; a start farther than about 6.2 units is cut off by the
        /// time limit.
        /// </summary>
        public void Update()
        {
            if (arrived) return;
            if(actorToTransport == null)
            {
                return;
            }
            time += Time.deltaTime;
            var distance = Vector3.Distance(actorToTransport.transform.position, destination.gameObject.transform.position);
            if (distance <= 0.2f|| time>3.0f)
            {
                HandleActorArrival();
            }
            else
            {
                actorToTransport.transform.position += 
                    (destination.transform.position - actorToTransport.transform.position).normalized
                    * 2 * Time.deltaTime;
            }
        }

        /// <summary>
        /// Stops the walk animation, then clears the behaviour for actors entering the train or
        /// hands leaving actors the stored FSM.
        /// </summary>
        public void HandleActorArrival()
        {
            arrived = true;
            Actor isActor = actorToTransport.GetComponent<Actor>();
            isActor.animations.StopWalkAnim();

            if (_changeBehavior)
            {
                isActor.ai.SetNewBehavior(null, false);
            }
            else
            {
                isActor.ai.SetNewBehavior(_fsm, true);
            }
        }
    }

    public class SubwayTrainEntranceInteractable : MonoBehaviour, InteractionSource
    {
        public SubwayTrainEntrance trainEntrance;
        public InteractableObject io;

        private void Awake()
        {
            trainEntrance = GetComponentInParent<SubwayTrainEntrance>();
            io = GetComponent<InteractableObject>();
        }
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Player characters get no interactions here, so only other characters can use the
            // entrances.
            if(user.gameObject.CompareTag("PlayerCharacter"))
            {
                return new List<Interaction>();
            }
            List<Interaction> collection = new List<Interaction>();
            collection.Add(new GenericInteraction(string.Empty, InteractionType.USE, io, UseCallBack, 0));
            return collection;
        }

        private void UseCallBack(GameObject activator, Interaction interaction)
        {
            Debug.Log("UseCallBack"+ activator);
            trainEntrance.UseCallback(activator, this);
            if (activator.CompareTag("PlayerCharacter"))
            {
                PlayerEnterTrainHandler();
            }
        }

        void PlayerEnterTrainHandler()
        {
            // Records on the player's beacon that the next movement heads toward the next station.
            SubwayController.Instance.playerBeacon.movementDirectionNextStation = true;
        }
    }
}
