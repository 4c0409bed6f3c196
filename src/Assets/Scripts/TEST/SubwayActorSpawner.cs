/*
 * Places actors from SubwayActorPool at this spawner's position and starts their behaviour.
 * Station spawns assign actorFsm straight away, while train spawns trigger the entrance's ACTIVATE
 * interaction. Boss spawns go through the pool's boss accessor, which also registers the boss on
 * SubwayController.
 */
using Interactables.Base.Interactions;
using Interactables.Items;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using TEST;
using UnityEngine;

public class SubwayActorSpawner : MonoBehaviour
{
    public Actor actorOccupant;
    public bool stationActorSpawner;
    public bool bossSpawner;
    public FSM actorFsm;
    public SubwayTrainEntranceInteractable entrance;

    public void SpawnOnStation()
    {
        SpawnActor();
        actorOccupant.ai.SetNewBehavior(actorFsm, true);
    }

    private void SpawnActor()
    {
        actorOccupant = SubwayActorPool.Instance.GetActor();

        // If the first actor's z is above -25, a second one is taken and used instead; the second
        // one is not checked.
        if (actorOccupant.transform.position.z > -25)
        {
            actorOccupant = SubwayActorPool.Instance.GetActor();
        }


        actorOccupant.transform.position = gameObject.transform.position;
    }

    private void SpawnBossActor()
    {
        actorOccupant = SubwayActorPool.Instance.GetBossActor();
        actorOccupant.transform.position = gameObject.transform.position;
        actorOccupant.hud.ShowTargetEmotion();
    }

    public void SpawnInTrain()
    {
        // Random.Range with ints excludes 100, so values 0 to 49 return early and about half the
        // calls spawn nobody.
        if (UnityEngine.Random.Range(0, 100) < 50)
            return;
        SpawnActor();
        ActivateIO();
    }

    public void SpawnBossInTrain()
    {
        SpawnBossActor();

    }

    public void SpawnBossOnStation()
    {

        SpawnBossActor();
        // Only the station spawn raises isBossSpawned, which stops SubwayController from spawning
        // the boss again.
        SubwayController.Instance.isBossSpawned = true;
        actorOccupant.ai.SetNewBehavior(actorFsm, true);
    }

    /// <summary>
    /// Fires only the first ACTIVATE interaction the entrance offers for the occupant.
    /// </summary>
    public void ActivateIO()
    {
        foreach (var item in entrance.GetInteractions(actorOccupant))
        {
            if (item.GetInteractionType() == InteractionType.ACTIVATE)
            {
                item.ActivateInteraction(actorOccupant.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Does the same for an actor already present. For a BOSS-tagged actor it first applies
    /// actorFsm to actorOccupant and makes actorFsm the train entrance's leave-station behaviour.
    /// </summary>
    public void ActivateIOExist(Actor actor)
    {

        if (actor == null)
            return;
        if (AllTheTags.HasTag(actor.gameObject, "BOSS"))
        {
            actorOccupant.ai.SetNewBehavior(actorFsm, true);
            entrance.trainEntrance.fsmLeaveStation = actorFsm;
        }

        foreach (var item in entrance.GetInteractions(actor))
        {
            if (item.GetInteractionType() == InteractionType.ACTIVATE)
            {
                item.ActivateInteraction(actor.gameObject);
                break;
            }
        }
    }
}
