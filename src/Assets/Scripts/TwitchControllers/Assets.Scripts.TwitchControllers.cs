/*
 * Defines the data for viewer-driven spawning and for scoring each viewer's actions.
 * TwitchPrefabValue describes one spawnable prefab: its ID, category, sub-type, icon, amount range
 * and voting flag. Each TwitchSpawnValue subclass carries a user name, x/z coordinates and a
 * prefab. Its Spawn and SpawnRandom instantiate the prefab, place it through
 * TwitchController.Instance.TwitchCoordsConverter, tag it with the user name, and then register it
 * or start it. TwitchUser keeps one weighted TwitchAction counter per action kind, which it sums
 * and ranks to score the user. The spawn methods need EpisodeController.instance and
 * TwitchController.Instance to exist before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Items.Base;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Assets.Scripts.TwitchControllers
{
	[Serializable]
	public class TwitchSpawnValue
	{
		/// <summary>
		/// Values are grouped by range: actors from 100, items from 200, traps from 300, and each
		/// triple-underscore member marks the start of a range. Members without an explicit value
		/// follow the one before, so brick is 217 and AcidBooze is 313.
		/// </summary>
		public enum TwitchSpawnSubValueE
		{
			___Actors__ = 0,
			biker = 100,
			sorter,
			dealer,
			security,
			female,
			punk,
			medic,
			yeti,
			strip1,
			strip2,
			alien1,
			zombie,
			chicken,
			male,
			bear,
			___Items__ = 200,
			alcohol = 202,
			gasgrenade,
			fraggrenade,
			stungrenade,
			beartrap = 207,
			stungun,
			throwKnife,
			molotov,
			lighter,
			boombox,
			money,
			jerrycanOil,
			jerrycanAcid,
			jerrycanWater,
			brick,
			firework,
			portBaloon,
			stunGun,
			bodyBag,
			evidence,
			stickyBomb,
			timerGrenade,
			___Traps__ = 300,
			bbq = 301,
			fireextinguisher,
			bubblegum,
			baloons,
			fuel,
			beer,
			waterCooler,
			speaker,
			generator,
			acidbarrel,
			Condom,
			SodaCan,
			Powder,
			AcidBooze
		}

		public enum TwitchSpawnValueE
		{
			Actor,
			Item,
			Trap
		}

		/// <summary>
		/// Spawn methods copy this into the spawned object's TwitchUserID.
		/// </summary>
		public string UserName;

		public int PrefabID;

		/// <summary>
		/// x and z go unchanged to TwitchCoordsConverter.SetCorrectPosition, which decides where
		/// the object ends up.
		/// </summary>
		public int x;

		public int z;

		public GameObject Prefab;

		public TwitchSpawnValueE type;

		public TwitchSpawnSubValueE subType;

		public virtual void Spawn()
		{
		}

		public virtual void SpawnRandom()
		{
		}
	}

	[Serializable]
	public class TwitchPrefabValue
	{
		public string name;

		public int ID;

		public TwitchSpawnValue.TwitchSpawnValueE type;

		public TwitchSpawnValue.TwitchSpawnSubValueE subType;

		public GameObject Prefab;

		public Sprite IconName;

		public int Min = 1;

		public int Max = 10;

		public bool InVoting = true;
	}

	[Serializable]
	public class TwitchSpawnActor : TwitchSpawnValue
	{
		/// <summary>
		/// The constructor fixes type to Actor whatever the prefab is; the item and trap
		/// constructors do the same for their own category.
		/// </summary>
		public TwitchSpawnActor(string name, int xCoord, int zCoord, GameObject prefab, TwitchSpawnSubValueE targetType, int id)
		{
			UserName = name;
			x = xCoord;
			z = zCoord;
			Prefab = prefab;
			type = TwitchSpawnValueE.Actor;
			subType = targetType;
			PrefabID = id;
		}

		public override void Spawn()
		{
			// The actor is created at Vector3.one and then moved to its real place by
			// SetCorrectPosition.
			Actor actor = EpisodeController.instance.characters.SpawnAlternative(Prefab, Vector3.one);
			TwitchController.Instance.TwitchCoordsConverter.SetCorrectPosition(x, z, actor.gameObject, false);
			actor.gameObject.AddTag("TWITCH_CHARACTER");
			actor.TwitchUserID = UserName;
			// Init runs before the blackboard is read, and Launch runs last, so the actor starts
			// with its patrol path already set. The path is written only when the AI blackboard
			// already has a patrolWaypoints variable.
			actor.Init();
			if (actor.ai.owner.blackboard.variables.ContainsKey("patrolWaypoints"))
			{
				actor.ai.owner.blackboard.SetValue("patrolWaypoints", TwitchController.Instance.CreateLocationNodePath(actor.transform.position));
			}
			actor.Launch();
		}

		/// <summary>
		/// Body is identical to Spawn: x and z are used as given.
		/// </summary>
		public override void SpawnRandom()
		{
			Actor actor = EpisodeController.instance.characters.SpawnAlternative(Prefab, Vector3.one);
			TwitchController.Instance.TwitchCoordsConverter.SetCorrectPosition(x, z, actor.gameObject, false);
			actor.gameObject.AddTag("TWITCH_CHARACTER");
			actor.TwitchUserID = UserName;
			actor.Init();
			if (actor.ai.owner.blackboard.variables.ContainsKey("patrolWaypoints"))
			{
				actor.ai.owner.blackboard.SetValue("patrolWaypoints", TwitchController.Instance.CreateLocationNodePath(actor.transform.position));
			}
			actor.Launch();
		}
	}

	[Serializable]
	public class TwitchSpawnItem : TwitchSpawnValue
	{
		public TwitchSpawnItem(string name, int xCoord, int zCoord, GameObject prefab, TwitchSpawnSubValueE targetType, int id)
		{
			UserName = name;
			x = xCoord;
			z = zCoord;
			Prefab = prefab;
			type = TwitchSpawnValueE.Item;
			subType = targetType;
			PrefabID = id;
		}

		public override void Spawn()
		{
			// The item is registered with the episode's interactables through its
			// InteractableObject component, after it has been placed.
			Item item = UnityEngine.Object.Instantiate(Prefab, Vector3.one, Quaternion.identity).GetComponent<Item>();
			TwitchController.Instance.TwitchCoordsConverter.SetCorrectPosition(x, z, item.gameObject, false);
			item.TwitchUserID = UserName;
			EpisodeController.instance.interactables.RegisterInteractabe(item.GetComponent<InteractableObject>());
		}

		public override void SpawnRandom()
		{
			Item item = UnityEngine.Object.Instantiate(Prefab, Vector3.one, Quaternion.identity).GetComponent<Item>();
			TwitchController.Instance.TwitchCoordsConverter.SetCorrectPosition(x, z, item.gameObject, false);
			item.TwitchUserID = UserName;
			EpisodeController.instance.interactables.RegisterInteractabe(item.GetComponent<InteractableObject>());
		}
	}

	[Serializable]
	public class TwitchSpawnTrap : TwitchSpawnValue
	{
		public TwitchSpawnTrap(string name, int xCoord, int zCoord, GameObject prefab, TwitchSpawnSubValueE targetType, int id)
		{
			UserName = name;
			x = xCoord;
			z = zCoord;
			Prefab = prefab;
			type = TwitchSpawnValueE.Trap;
			subType = targetType;
			PrefabID = id;
		}

		public override void Spawn()
		{
			TrapBase trap = UnityEngine.Object.Instantiate(Prefab, Vector3.one, Quaternion.identity).GetComponent<TrapBase>();
			// Traps pass true as the last argument, while actors and items pass false.
			TwitchController.Instance.TwitchCoordsConverter.SetCorrectPosition(x, z, trap.gameObject, true);
			trap.TwitchUserID = UserName;
			EpisodeController.instance.interactables.RegisterInteractabe(trap.GetComponent<InteractableObject>());
		}

		public override void SpawnRandom()
		{
			TrapBase trap = UnityEngine.Object.Instantiate(Prefab, Vector3.one, Quaternion.identity).GetComponent<TrapBase>();
			TwitchController.Instance.TwitchCoordsConverter.SetCorrectPosition(x, z, trap.gameObject, true);
			trap.TwitchUserID = UserName;
			EpisodeController.instance.interactables.RegisterInteractabe(trap.GetComponent<InteractableObject>());
		}
	}

	public class TwitchAction
	{
		public enum TwitchActionE
		{
			Attack,
			AttackPlayer,
			Knock,
			Arrested,
			CallCops,
			Panic,
			Vomit,
			Fuck,
			Attract,
			Sponsor,
			BlowUp,
			Dance,
			Eat,
			Smoke,
			Urinate,
			Drink,
			Rest
		}

		public TwitchActionE ActionType;

		public int Count;

		public int Mod;

		/// <summary>
		/// Count starts at zero and Mod at one; TwitchUser replaces Mod with the value from
		/// GetActionMod.
		/// </summary>
		public TwitchAction(TwitchActionE type)
		{
			ActionType = type;
			Count = 0;
			Mod = 1;
		}

		/// <summary>
		/// For example, Arrested has Mod 10, so a Count of 3 scores 30.
		/// </summary>
		public int GetScore()
		{
			return Mod * Count;
		}
	}

	public class TwitchUser
	{
		public string Name;

		public string Color;

		public int SpawnCount;

		private List<TwitchAction> _actionsList;

		public TwitchUser(string name, string color)
		{
			Name = name;
			Color = color;
			SpawnCount = 0;
			_actionsList = new List<TwitchAction>();
			// Enum.GetValues yields each action kind once, so the list holds exactly one counter
			// per kind, in ascending enum order.
			foreach (TwitchAction.TwitchActionE value in Enum.GetValues(typeof(TwitchAction.TwitchActionE)))
			{
				TwitchAction twitchAction = new TwitchAction(value);
				twitchAction.Mod = GetActionMod(value);
				_actionsList.Add(twitchAction);
			}
		}

		public void AddTwitchAction(TwitchAction.TwitchActionE action)
		{
			// The constructor adds every enum value, so any defined action finds its counter here;
			// an undefined cast value is ignored.
			if (_actionsList.Any((TwitchAction act) => act.ActionType == action))
			{
				_actionsList.Find((TwitchAction act) => act.ActionType == action).Count++;
			}
		}

		public TwitchAction GetTopAction()
		{
			// Only actions with Count above zero are kept, and one is picked uniformly at random
			// (Range's upper bound is exclusive), so the descending sort does not affect the pick.
			// With Attack counted once (score 2) and Panic four times (score 4), each has a 50%
			// chance.
			List<TwitchAction> list = _actionsList.OrderByDescending((TwitchAction e) => e.GetScore()).ToList().FindAll((TwitchAction e) => e.Count > 0);
			if (list.Count == 0)
			{
				// With no counted actions, this returns the first counter, which is Attack.
				return _actionsList.First();
			}
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		public int GetScore()
		{
			// Example: two Attacks (2×2) and one AttackPlayer (1×5) give 9.
			return _actionsList.Sum((TwitchAction action) => action.GetScore());
		}

		public int GetActionMod(TwitchAction.TwitchActionE actionType)
		{
			// Weights: Arrested 10, AttackPlayer 5, BlowUp 3, Attack, Knock, CallCops and Sponsor
			// 2, every other kind 1.
			switch (actionType)
			{
			case TwitchAction.TwitchActionE.Attack:
				return 2;
			case TwitchAction.TwitchActionE.AttackPlayer:
				return 5;
			case TwitchAction.TwitchActionE.Knock:
				return 2;
			case TwitchAction.TwitchActionE.Arrested:
				return 10;
			case TwitchAction.TwitchActionE.CallCops:
				return 2;
			case TwitchAction.TwitchActionE.Panic:
				return 1;
			case TwitchAction.TwitchActionE.Vomit:
				return 1;
			case TwitchAction.TwitchActionE.Fuck:
				return 1;
			case TwitchAction.TwitchActionE.Attract:
				return 1;
			case TwitchAction.TwitchActionE.Sponsor:
				return 2;
			case TwitchAction.TwitchActionE.BlowUp:
				return 3;
			case TwitchAction.TwitchActionE.Dance:
				return 1;
			case TwitchAction.TwitchActionE.Drink:
				return 1;
			case TwitchAction.TwitchActionE.Rest:
				return 1;
			case TwitchAction.TwitchActionE.Urinate:
				return 1;
			case TwitchAction.TwitchActionE.Smoke:
				return 1;
			case TwitchAction.TwitchActionE.Eat:
				return 1;
			default:
				return 1;
			}
		}

		/// <summary>
		/// Clears the counts and SpawnCount but keeps each Mod, so the weights survive a reset.
		/// </summary>
		public void ResetCounters()
		{
			SpawnCount = 0;
			foreach (TwitchAction action in _actionsList)
			{
				action.Count = 0;
			}
		}
	}
}
