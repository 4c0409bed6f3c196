/*
 * Holds the scene's actors for reuse. Awake gathers every Actor under the _Actors object, sets
 * aside the one tagged BOSS and keeps the rest in a list. Regular actors are handed out from the
 * end of the list and parked back at the pool's position. The boss is only lent out and recalled,
 * with its status mirrored on SubwayController.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SubwayActorPool : MonoBehaviour
{
    private List<Actor> actors;
    private Actor bossActor;

    static private SubwayActorPool instance;


    private void Awake()
    {
        actors = GameObject.Find("_Actors").GetComponentsInChildren<Actor>().ToList();
        // First throws if no child carries the BOSS tag, so the scene needs at least one such
        // actor.
        bossActor = actors.Where(a => AllTheTags.HasTag(a.gameObject, "BOSS")).First();
        actors.RemoveAll(a => AllTheTags.HasTag(a.gameObject, "BOSS"));
    }
    static public SubwayActorPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("SubwayActorPool").GetComponent<SubwayActorPool>();
            }

            return instance;
        }
    }

    public Actor GetActor()
    {
        if (actors.Count <= 0)
            return null;

        // Actors are taken from the end of the list, so the most recently returned one is reused
        // first.
        var actor = actors.Last();
        actors.Remove(actor);
        return actor;
    }

    public void ReturnActor(Actor actor)
    {
        actor.transform.position = gameObject.transform.position;
        actors.Add(actor);
    }

    public Actor GetBossActor()
    {
        SubwayController.Instance.bossActor = bossActor;
        return bossActor;
    }

    public void ReturnBossActor()
    {

        bossActor.ai.StopCurrentBehavior();
        bossActor.transform.position = gameObject.transform.position;
        SubwayController.Instance.isBossSpawned = false;
        SubwayController.Instance.bossActor = null;
    }
}
