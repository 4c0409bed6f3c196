/*
 * Keeps the episode's registry of player characters and NPC actors, and answers queries about
 * them. Init rebuilds the registry: it spawns players by game mode and collects every Actor in the
 * active scene. Later calls keep it current: Spawn, ProcessPlayerDestruct, RetunPlayer and
 * RemoveFromGame add or drop entries, and the death and revive handlers update the dead-body list.
 * Other code uses the queries: radius searches go through a physics overlap and map colliders back
 * to registered characters, and tag queries filter the registered set. Arrests either end the
 * episode or start a co-op respawn timer, after which RetunPlayer brings the removed player back.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.EpisodeInteraction;
using Interactables.Base;
using UnityEngine;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.TwitchControllers;
using PigeonCoopToolkit.AllTheTags.Internal;
using TinyMessenger;
using Ui.Ingame;
using UnityEngine.SceneManagement;

public class EpisodeControllerCharacters : EpisodeControllerBase
{
	/// <summary>
	/// Keyed by playerID, which Init assigns from spawn order, so 0 is the first player spawned.
	/// </summary>
	[ReadOnly] private Dictionary<int, PlayerCharacter> playerCharacterDic = new Dictionary<int, PlayerCharacter>();

	public delegate void OnActorDead(Actor actor);

	public delegate void OnActorRemoveedFromGame(Actor actor);

	public delegate void OnPlayerDestroy();

	public OnActorRemoveedFromGame onActorRemovedFromGame;
	public OnPlayerDestroy onPlayerDestroy;

	
	
	/// <summary>
	/// Static so the static GetActor and GetCharacter can work without an instance, and keyed by
	/// each character's root GameObject; Init clears both tables. Hashtable.Add throws on a
	/// duplicate key, so an object can be registered only once.
	/// </summary>
	private static Hashtable actorsHT = new Hashtable();
	/// <summary>
	/// Holds players and actors together, so every actor appears in both tables.
	/// </summary>
	private static Hashtable charactersHT = new Hashtable();

	public List<CharacterBase> deadBodiesList = new List<CharacterBase>();
	/// <summary>
	/// Shared buffer for the overlap queries, so each radius search overwrites the previous result,
	/// and at most 200 colliders are seen per query.
	/// </summary>
	private Collider[] colliderCache = new Collider[200];
	private LayerMask actorLayerMask;
	private LayerMask characterLayerMask;


	/// <summary>
	/// Set by ProcessPlayerDestruct and read by RetunPlayer; while it is -1, RetunPlayer does
	/// nothing.
	/// </summary>
	private int lastDestroyedPlayerID = -1;
    private TinyMessageSubscriptionToken characterReactionToken;
    private EpisodeController.CharacterTypeE lastDestroyPlayerType;
    /// <summary>
    /// Counts the co-op respawn timers started, which shortens each later timer.
    /// </summary>
    private int _cooperTimerStartedCnt = 0;
    
    private const int TIMER_INITIAL_VAL = 45; 
    private const int TIMER_DECREASE_VAL = 10;
    
    
    public void Init()
	{
        actorsHT.Clear();
        charactersHT.Clear();
        _cooperTimerStartedCnt = 0;
        
		// Player objects already in the scene are destroyed, so only the players spawned below
		// remain.
		var players = GameObject.FindGameObjectsWithTag("PlayerCharacter").ToList();
		
		for (var i = 0; i < players.Count; i++)
		{
			Destroy(players[i].gameObject);
		}

		players.Clear();

        EpisodeController.CharacterTypeE mainCharacter;
        // With Twitch enabled the save's character choice is ignored and a single Darius is
        // spawned.
        if (TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED)
        {
            players.Add(Instantiate(Kickstarter.instance.playerCharacterPrefabDarius.gameObject,
                locations.currentLocation.GetSpawnEnterance(EpisodeController.CharacterTypeE.Darius).transform.position,
                Quaternion.identity));
            mainCharacter = EpisodeController.CharacterTypeE.Darius;
        }
        else
        {
            mainCharacter = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData()
                .GetPlayerType();
            
            if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
            {
                var prefab = GetPlayerPrefabByType(mainCharacter);
                players.Add(Instantiate(prefab, locations.currentLocation.GetSpawnEnterance(mainCharacter).transform.position,
                    Quaternion.identity));
            }
            else
            {
                var mainCType = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData()
                    .GetPlayerType();
                var pref1 = GetPlayerPrefabByType(mainCType);
                players.Add(Instantiate(pref1, locations.currentLocation.GetSpawnEnterance(mainCType).transform.position,
                    Quaternion.identity));
                var sCType = AppController.instance.context.secondCharacterType;
                var pref2 = GetPlayerPrefabByType(sCType);
                // The second player spawns 2 units along x from its entrance so the two do not
                // overlap.
                players.Add(Instantiate(pref2,
                    locations.currentLocation.GetSpawnEnterance(sCType).transform.position + new Vector3(2,0,0),
                    Quaternion.identity));
            }
        }

		
		for (var i = 0; i < players.Count; i++)
		{
			var character = players[i].GetComponent<PlayerCharacter>();
			var insightMarker = players[i].GetComponentInChildren<PlayerMarkerChange>();
			if (insightMarker != null)
			{
				// The spawn index picks the marker colour; RetunPlayer passes the same ID so a
				// returning player keeps its colour.
				insightMarker.SetColorMarker(i);
			}

			character.playerID = i;
			playerCharacterDic.Add(character.playerID, character);
			charactersHT.Add(character.gameObject, character);
			character.Init();
            // Facing follows the main character's entrance for every player, including the second
            // one.
            if (locations.currentLocation.GetSpawnEnterance(mainCharacter).DirectionSpawn == LocationEntrance.DirectionE.Left)
            {
                character.movement.LookAtTarget(character.transform.position + new Vector3(-1000, character.transform.position.y, character.transform.position.z));
                character.movement.direction = -1;
            }
		}

		//actors
		Actor firstActorFound = null;
		var scene = SceneManager.GetActiveScene();
		foreach (var rootG in scene.GetRootGameObjects())
		{
			
			foreach (var a in rootG.GetComponentsInChildren<Actor>())
			{
				a.Init();
				actorsHT.Add(a.gameObject, a);
				charactersHT.Add(a.gameObject, a);
				
				if (firstActorFound == null)
					firstActorFound = a;
			}
		}
		
		

		actorLayerMask = LayerMask.GetMask("Actor");
		// The fixed mask value is used by GetAllCharactersInRadius; the actor-only searches use
		// the named "Actor" layer.
		characterLayerMask = 2560;

        characterReactionToken = Messenger.episode.Subscribe<ActorPanicReactionMessage>(OnCharacterReactionPanic);

    }

    /// <summary>
    /// Types without a case fall back to the Darius prefab.
    /// </summary>
    private GameObject GetPlayerPrefabByType(EpisodeController.CharacterTypeE type)
    {
        var prefab = Kickstarter.instance.playerCharacterPrefabDarius.gameObject;
        switch (type)
        {
            case EpisodeController.CharacterTypeE.Darius:
                prefab = Kickstarter.instance.playerCharacterPrefabDarius.gameObject;
                break;
            case EpisodeController.CharacterTypeE.PackMen:
                prefab = Kickstarter.instance.playerCharacterPrefabPackMen.gameObject;
                break;
            case EpisodeController.CharacterTypeE.PandaMen:
                prefab = Kickstarter.instance.playerCharacterPrefabPandaMen.gameObject;
                break;
            case EpisodeController.CharacterTypeE.Predator:
                prefab = Kickstarter.instance.playerCharacterPrefabPredator.gameObject;
                break;
        }

        return prefab;
    }

    public PlayerCharacter GetPlayerCharacter(int ID = 0)
	{
		PlayerCharacter foundValue;
		var hasValue = playerCharacterDic.TryGetValue(ID, out foundValue);
		if (hasValue) return foundValue;

		return null;
	}

	public PlayerCharacter GetPlayerCharacter(GameObject go)
	{
		foreach (var dic in playerCharacterDic)
		{
			if (dic.Value.gameObject == go) return dic.Value;
		}

		return null;
	}

	/// <summary>
	/// Returns the first entry in the dictionary's enumeration order, or null when no players are
	/// registered, because the default KeyValuePair has a null Value.
	/// </summary>
	public PlayerCharacter GetPlayerCharacterDefault()
	{
		return playerCharacterDic.FirstOrDefault().Value;
	}

	public Dictionary<int, PlayerCharacter> GetAllPlayers()
	{
		// Returns the live dictionary rather than a copy, so a caller's changes alter the
		// registry.
		return playerCharacterDic;
	}

	/// <summary>
	/// Only an actor that is registered here gets the panic reaction; a message for an unknown
	/// actor does nothing.
	/// </summary>
	private void OnCharacterReactionPanic(ActorPanicReactionMessage obj)
	{
		foreach (Actor actor in actorsHT.Values)
		{
			if (actor == obj.actor)
			{
				var reaction = actor.actorReactions;
				if (reaction != null)
					reaction.SendPanicReaction();
			}
		}
	}

	public void Launch()
	{
		foreach (var dic in playerCharacterDic)
		{
			dic.Value.Launch();
		}

		foreach (Actor actor in actorsHT.Values)
		{
			actor.Launch();
		}
	}

	/// <summary>
	/// Only actors are stopped; players are not.
	/// </summary>
	public void Stop()
	{
		foreach (Actor actor in actorsHT.Values)
		{
			actor.Stop();
		}
	}

	/// <summary>
	/// Copies into a new list, so callers may register or remove actors while they iterate the
	/// result.
	/// </summary>
	public IEnumerable<Actor> GetAllActors()
	{
		var actors = new List<Actor>();
		foreach (Actor actor in actorsHT.Values)
		{
			actors.Add(actor);
		}

		return actors;
	}

	public IEnumerable<CharacterBase> GetAllCharacters()
	{
		var allCharacters = new List<CharacterBase>();
		foreach (var character in charactersHT.Values)
		{
			allCharacters.Add((CharacterBase) character);
		}

		return allCharacters;
	}

	
	/// <summary>
	/// Hashtable.ContainsKey throws on a null key, so gameObj must not be null.
	/// </summary>
	public static Actor GetActor(GameObject gameObj)
	{
		if (actorsHT.ContainsKey(gameObj))
			return (Actor) actorsHT[gameObj];

		return null;
	}

	/// <summary>
	/// Returns CharacterBase contained in GameObject from Hashtable
	/// </summary>
	/// <returns>CharacterBase contained in Hashtable by <see cref="gameObj"/> member</returns>
	public static CharacterBase GetCharacter(GameObject gameObj)
	{
		if (charactersHT.ContainsKey(gameObj))
			return (CharacterBase) charactersHT[gameObj];

		return null;
	}

	/// <summary>
	/// Searches for all CharacterBase in Hashtable and return it as IEnumerable
	/// </summary>
	public IEnumerable<CharacterBase> GetAllCharactersInRadius(Transform p, float radius)
	{
		// A character can own several colliders, so the loop below drops duplicates. A collider
		// counts only when its own GameObject is a registered character, so colliders on child
		// objects are skipped.
		var num = Physics.OverlapSphereNonAlloc(p.position, radius, colliderCache, characterLayerMask);
		if (num <= 0) return new List<CharacterBase>();
		var characatersInRadius = new List<CharacterBase>();
		for (var i = 0; i < num; i++)
		{
			var character = GetCharacter(colliderCache[i].gameObject);
			if (character == null) continue;
			if (!characatersInRadius.Contains(character))
				characatersInRadius.Add(character);
		}

		return characatersInRadius;
	}

	/// <summary>
	/// Searches for all <see cref="Actor"/> in Hashtable and return it as IEnumerable
	/// </summary>
	public List<Actor> GetAllActorsInRadius(Transform p, float radius)
	{
		var num = Physics.OverlapSphereNonAlloc(p.position, radius, colliderCache, actorLayerMask);
		if (num <= 0) return new List<Actor>();

		var characatersInRadius = new List<Actor>();
		for (var i = 0; i < num; i++)
		{
			var character = GetActor(colliderCache[i].gameObject);
			if (character == null) continue;
			if (!characatersInRadius.Contains(character))
				characatersInRadius.Add(character);
		}

		return characatersInRadius;
	}

	public List<Actor> GetAllActorsInRadius(Vector3 p, float radius)
	{
		var num = Physics.OverlapSphereNonAlloc(p, radius, colliderCache, actorLayerMask);
		if (num <= 0) return new List<Actor>();

		var characatersInRadius = new List<Actor>();
		for (var i = 0; i < num; i++)
		{
			var character = GetActor(colliderCache[i].gameObject);
			if (character == null) continue;
			if (!characatersInRadius.Contains(character))
				characatersInRadius.Add(character);
		}

		return characatersInRadius;
	}

	/// <summary>
	/// Searches for all <see cref="CharacterBase"/> with members from list <see cref="tags"/>
	/// </summary>
	public IEnumerable<CharacterBase> GetAllCharactersInRadiusWithTags(Transform p, float radius,
		IEnumerable<string> tags)
	{
		// A character passes only if it has all of the given tags.
		return GetAllCharactersInRadius(p, radius).Where(a => a.gameObject.HasTags(tags.ToList()));
	}

	public IEnumerable<CharacterBase> GetAllCharactersInRadiusWithTags(Transform p, float radius, string tag)
	{
		return GetAllCharactersInRadius(p, radius).Where(a => a.gameObject.HasTag(tag));
	}

	public IEnumerable<CharacterBase> GetAllCharactersWithTag(string tag)
	{
		return GetAllCharacters().Where(a => a.gameObject.HasTag(tag));
	}


	public IEnumerable<CharacterBase> GetAllDeadBodies()
	{
		var alldeadBodies = deadBodiesList;
		// Bodies that carry the BODY_BAGGED tag are left out.
		return alldeadBodies.Where(a => a.gameObject.HasTag("BODY_BAGGED") == false);
	}

	public IEnumerable<CharacterBase> GetAllDeadBodiesInRadius(Transform p, float radius)
	{
		// A null transform returns every dead body rather than none.
		if (p == null) return deadBodiesList;
		if (deadBodiesList.Count == 0) return deadBodiesList;
		// The check is strictly less than radius and is evaluated lazily, so positions are read
		// when the caller enumerates the result.
		var result = deadBodiesList.Where(deadBody => Vector3.Distance(p.position, deadBody.cashedTransform.position) < radius);
		return result;
	}

	
	public bool IsActorDead(GameObject go)
	{
		// Matches by instance ID, so only an object added through ProcessActorDeath and not yet
		// revived or removed counts as dead.
		return deadBodiesList.Find(e => e.gameObject.GetInstanceID() == go.GetInstanceID()) != null;
	}


	public IEnumerable<CharacterBase> GetAllSuspects()
	{
		var allCharacters = GetAllCharacters();
		return allCharacters.Where(a => a.gameObject.HasTag("SUSPECT"));
	}

	public CharacterBase GetCharacterWithTag(params string[] tags)
	{
		var charsWithTag = GetCharactersWithTag(tags);
		// Random.Range with ints excludes the upper bound. If no character matches, Range(0, 0)
		// gives 0 and the index throws.
		return charsWithTag[UnityEngine.Random.Range(0, charsWithTag.Count)];
	}

	/// <summary>
	/// A character is kept only if it has every tag; an empty tags array keeps all characters.
	/// </summary>
	public List<CharacterBase> GetCharactersWithTag(params string[] tags)
	{
		var chsa = new List<CharacterBase>();
		var chs = GetAllCharacters();
		foreach (var chName in chs)
		{
			var hasTags = true;
			foreach (var tag in tags)
			{
				if (chName.gameObject.HasTag(tag) == false)
				{
					hasTags = false;
					break;
				}
			}

			if (hasTags)
			{
				chsa.Add(chName);
			}
		}

		return chsa;
	}

	public bool IsCharacterVisibleByAnyone(CharacterBase character)
	{
		foreach (Actor actor in actorsHT.Values)
		{
			// A distance check against sightRadius runs first, so the sensor's CanSeeCharacter is
			// called only for actors close enough.
			if (Vector3.Distance(actor.sensor.lookPoint.position, character.raycastingPoint.position) <=
			    actor.sensor.sightRadius)
			{
				if (actor.sensor.CanSeeCharacter(character))
				{
					return true;
				}
			}
		}

		return false;
	}

	public void StunAllCharactersAroundPoint(Transform point, float radius)
	{
		var actors = GetAllActorsInRadius(point, radius).ToList();
		// Every actor in the radius takes 10 non-lethal damage; players are not affected, because
		// only actors are searched.
		actors.ForEach(t => t.health.ReceiveNonLethalDamage(10));
	}

	public void ScareAllCharactersAroundPoint(Transform point, float radius, bool loud = false)
	{
		if(point == null) return;
		// Characters tagged DEAD are skipped. Of the rest, only registered actors react: each
		// panics if it can see the point, or always when loud is true.
		var charactersInRadius = GetAllCharactersInRadius(point, radius).Where(c => !c.gameObject.HasTag("DEAD"));
		foreach (var character in charactersInRadius)
		{
			var actor = GetActor(character.gameObject);
			if (actor != null)
			{
				if (actor.sensor.CanSeePoint(point) || loud)
					actor.ai.SendPanicEvent(false);
			}
		}
	}

	public void ScareAllCharactersAroundBody(Actor sender, Actor body, float radius)
	{
		if(body == null) return;
		var charactersInRadius = GetAllCharactersInRadius(body.transform, radius).Where(c => !c.gameObject.HasTag("DEAD"));
		foreach (var character in charactersInRadius)
		{
			var actor = GetActor(character.gameObject);
			if (actor != null)
			{
				// The sender never panics at its own body. sender is dereferenced here, so it must
				// not be null.
				if (actor.sensor.CanSeeCharacter(body) && actor.gameObject != sender.gameObject)
				{
					actor.ai.SendPanicEvent(false);
				}
			}
		}
	}

	public void AlertAllCharactersAroundPoint(Transform point, float radius)
	{
		var charactersInRadius = GetAllCharactersInRadius(point, radius);
		foreach (var character in charactersInRadius)
		{
			// The ActorAi component is looked up on each character, so players without one are
			// skipped; the panic carries the point's position.
			var actor = character.GetComponent<ActorAi>();
			if (actor != null)
			{
				actor.SendPanicEvent(true, point.position);
			}
		}
	}

	public void ProcessActorDeath(Actor actor)
	{
		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
		{
			IngameUi.instance.multiplayerTimerUI.UpdateVictumCount();
		}
		// Listed bodies feed GetAllDeadBodies, IsActorDead and the radius body search until
		// ProcessActorRevive or RemoveFromGame takes them out.
		deadBodiesList.Add(actor);
		Messenger.episode.Publish(new ActorDeathMessage(actor));
	}

	public void ProcessPlayerDestruct(PlayerCharacter player)
	{
		// The ID and type are stored first so RetunPlayer can rebuild this player after the object
		// is gone.
		lastDestroyedPlayerID = player.playerID;
		lastDestroyPlayerType = player.CharacterType;
		player.inventory.DropAllItems();
		player.carrier.Drop();
		player.hud.DestroyUi();

        IngameUi.instance.interactionPlayerUi[player.playerID].Show(false);
        
		// The player leaves both registries before Destroy, so queries run afterwards no longer
		// return it.
		playerCharacterDic.Remove(player.playerID);
		charactersHT.Remove(player.gameObject);
        Destroy(player.gameObject);

		if (onPlayerDestroy != null)
		{
			onPlayerDestroy.Invoke();
		}
	}

	/// <summary>
	/// Respawns the last destroyed player next to the first remaining player. That player must
	/// exist, because its position is read without a null check. The old ID is reused, so the
	/// dictionary key, marker colour and interaction UI slot match those used before.
	/// </summary>
	public void RetunPlayer()
	{
		if(lastDestroyedPlayerID < 0) return;
        var activeChar = GetPlayerCharacterDefault();
        var newSpawnPos = FindSpawnPosition(activeChar.cashedTransform.position);
		var newPlayer = Instantiate(GetPlayerPrefabByType(lastDestroyPlayerType),
			newSpawnPos, Quaternion.identity);
		var pc = newPlayer.GetComponent<PlayerCharacter>();
		pc.playerID = lastDestroyedPlayerID;
		playerCharacterDic.Add(pc.playerID, pc);
		charactersHT.Add(pc.gameObject, pc);
		pc.Init();
		var insightMarker = newPlayer.GetComponentInChildren<PlayerMarkerChange>();
		if (insightMarker != null)
		{
			insightMarker.SetColorMarker(lastDestroyedPlayerID);
		}
		IngameUi.instance.InitInteractionPlayerUi();        
        IngameUi.instance.interactionPlayerUi[lastDestroyedPlayerID].Show(true);
        pc.Launch();

    }

	/// <summary>
	/// Searches rings around playerPos for a spot whose 0.5-radius sphere touches nothing in the
	/// mask, and returns the first free spot. TIMER_DECREASE_VAL (10) is the sample count here: 10
	/// steps of PI/5 make one full circle. The first ring has radius 1.5, so it tries (1.5, 0, 0),
	/// then about (1.21, 0, 0.88), and so on; each later ring is 0.5 wider. The loop does not stop
	/// until a free spot is found.
	/// </summary>
	Vector3 FindSpawnPosition(Vector3 playerPos)
	{
		var step = Mathf.PI / 5f;
		var active = true;
		var a = 1.5f;
		var returnValue = playerPos;
		var mask = 134792193;
		
		while (active)
		{
			var j = 0f;
			for (var i = 0; i < TIMER_DECREASE_VAL; i++)
			{
				var x = a * Mathf.Cos(j);
				var z = a * Mathf.Sin(j);
				var offset = new Vector3(x, 0, z);
				if (Physics.OverlapSphere(offset + playerPos, 0.5f, mask).Length > 0)
				{
					active = true;
				}
				else
				{
					returnValue = offset + playerPos;
					active = false;
					break;
				}

				j += step;
			}

			a += 0.5f;
		}


		return returnValue;
	}


	public void ProcessActorRevive(Actor actor)
	{
		deadBodiesList.Remove(actor);
		Messenger.episode.Publish(new ActorRevivedMessage(actor));
	}

	public Actor Spawn(GameObject cgo, Vector3 position)
	{
		var obj = Instantiate(cgo, position, Quaternion.identity);
		var actor = obj.GetComponent<Actor>();
		actorsHT.Add(actor.gameObject, actor);
		charactersHT.Add(actor.gameObject, actor);
		actor.Init();
		actor.Launch();
		interactables.RegisterInteractabe(actor.GetComponent<InteractableObject>());
		Messenger.episode.Publish(new ActorSpawnedMessage(actor));
		return actor;
	}
	
	/// <summary>
	/// Same as Spawn, but without calling Init and Launch on the actor.
	/// </summary>
	public Actor SpawnAlternative(GameObject cgo, Vector3 position)
	{
		var obj = Instantiate(cgo, position, Quaternion.identity);
		var actor = obj.GetComponent<Actor>();
		actorsHT.Add(actor.gameObject, actor);
		charactersHT.Add(actor.gameObject, actor);
		interactables.RegisterInteractabe(actor.GetComponent<InteractableObject>());
		Messenger.episode.Publish(new ActorSpawnedMessage(actor));
		return actor;
	}

	public void RemoveFromGame(Actor actor, bool isDead = true)
	{
		actor.removedFromGame = true;
		// The actor's own handler runs before it is taken out of the registries, so it can still
		// be found by lookups there.
		actor.OnRemoveFromGame();

		actorsHT.Remove(actor.gameObject);
		charactersHT.Remove(actor.gameObject);
		deadBodiesList.Remove(actor);
		interactables.UnregisterInteractable(actor.GetComponent<InteractableObject>());

		if (onActorRemovedFromGame != null)
		{
			onActorRemovedFromGame.Invoke(actor);
		}

		// Unity defers Destroy to the end of the frame, so the message below still carries a
		// usable actor reference.
		Destroy(actor.gameObject);

		if (isDead)
			Messenger.episode.Publish(new ActorRemovedFromGameMessage(actor));
	}

	public bool IsAnyPlayerAliveAndNotBusted()
	{
		// Counts all registered players. ProcessCharacterArrest calls it before
		// ProcessPlayerDestruct removes the arrested player, so the result is true when someone
		// besides the arrested player remains.
		return playerCharacterDic.Count > 1;
	}
	

	
	public void ProcessCharacterArrest(CharacterBase liftedCharacter)
	{
		// An arrested actor is removed from the game with isDead left true, so
		// ActorRemovedFromGameMessage is published.
		var actor = GetActor(liftedCharacter.gameObject);
		if (actor != null)
		{
			RemoveFromGame(actor);
			return;
		}

		var character = GetCharacter(liftedCharacter.gameObject);
		if (character != null)
		{
			liftedCharacter.animations.HideVisualPart();
            // In single player, or when the last co-op player is arrested, the episode's arrest
            // handling runs. Otherwise only this player is removed and a respawn timer starts.
            if(AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single 
                || (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer && IsAnyPlayerAliveAndNotBusted() == false))
            {
                IngameUi.instance.multiplayerTimerUI.StopTimer();
                EpisodeController.instance.ProcessPlayerCharacterArrest();
            }else
            {
                ProcessPlayerDestruct(liftedCharacter.gameObject.GetComponent<PlayerCharacter>());
                // The timer shrinks by 10 each time and never drops below 10. The first four
                // timers are 45, 35, 25 and 15; the fifth would be 5, which is raised to 10.
                var time = (TIMER_INITIAL_VAL) - (TIMER_DECREASE_VAL * _cooperTimerStartedCnt);
                _cooperTimerStartedCnt += 1;
                if (time < TIMER_DECREASE_VAL) time = TIMER_DECREASE_VAL;
                IngameUi.instance.multiplayerTimerUI.StartTimer(time);
            }
		}
	}
	

	public bool IsPlayer(GameObject go)
	{
		foreach (var dic in playerCharacterDic)
		{
			if (dic.Value.gameObject == go) return true;
		}

		return false;
	}

	public void InformWitnessesAboutSuspiciousAction(Actor target, CharacterBase playerChar)
	{
		// Picks the nearest actor within 20 units that is alive, is not the target and can see the
		// player. Only that one actor is flagged, and only if it does not already know the player.
		var guard = EpisodeController.instance.interactables
			.GetAllInteractableActorsInRange(playerChar.transform.position, 20)
			.Where(a => a != target && a.health.IsDead() == false && a.sensor.CanSeeCharacter(playerChar))
			.OrderBy(ino => Vector3.Distance(playerChar.transform.position, ino.transform.position))
			.FirstOrDefault();
		if (guard != null && guard.ai.knowsPlayer == false)
		{
			guard.ai.knowsPlayer = true;
			guard.ai.sawSuspectAction = true;
		}
	}
}
