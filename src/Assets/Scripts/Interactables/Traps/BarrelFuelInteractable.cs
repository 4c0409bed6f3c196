/*
 * Models a liquid barrel whose curCapasity can be pumped into the player's canister or spilled by
 * hits. GetInteractions inspects the user's held item to choose which callback to offer, and it
 * stores the user and canister for that callback. RefillProcess and SpillHit both run as per-frame
 * coroutines that subtract from the same curCapasity, so concurrent spills and a refill drain it
 * together. An empty barrel after refilling, or DisarmTrap, breaks the barrel so that no further
 * interactions are offered. The stamp size of the explodable's first drawer is scaled by the fill
 * fraction.
 */
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ui;
using UnityEngine;

namespace Interactables.Traps
{
	public class BarrelFuelInteractable : TrapBase, InteractionSource, HitReactable
	{
		public void Awake()
		{
			base.Awake();
			// The prefabs are loaded from Resources by path, and each cast assumes the asset
			// exists.
			GameObject gasSplash = (GameObject)Resources.Load("Effects/pref_GasSplash");
			this.pref_gasSplash = gasSplash.GetComponent<ParticleSystem>();
			GameObject waterSplash = (GameObject)Resources.Load("Effects/pref_WaterSplash");
			this.pref_waterSplash = waterSplash.GetComponent<ParticleSystem>();
			GameObject acidSplash = (GameObject)Resources.Load("Effects/pref_acidSplash");
			this.pref_acidSplash = acidSplash.GetComponent<ParticleSystem>();
			GameObject drawerLine = (GameObject)Resources.Load("Effects/pref_drawerLine");
			this.drawerPref = drawerLine.GetComponent<Drawer>();
			this.explode = base.GetComponent<Explodable>();
			// For any liquid other than oil, explosions are disabled and the first drawer's stamp
			// size is cached for scaling in UpdateBar.
			if (this.liquidType != DecalFXObj.DecalE.Oil)
			{
				this.explode = base.GetComponent<Explodable>();
				if (this.explode != null)
				{
					this.explode.canExplode = false;
					if (this.explode.drawerList.Count > 0)
					{
						this.cashedStampSize = this.explode.drawerList.FirstOrDefault<Drawer>().STAMP_SIZE;
					}
				}
			}
			this.hitEffectList.Clear();
			// CreateTargetItem instantiates this item, so it is reported when missing.
			if (this.TartgetCanisterItem == null)
			{
				Debug.LogError("Warning. Target canister item is not set");
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			// The match is a substring check on the other object's name.
			if (other.gameObject.name.Contains("bike_flamable"))
			{
				this.explode.ExplodeIfPossible();
			}
		}

		private void ShowBar(bool value)
		{
			this.io.hud.SetActiveSlider(value);
		}

		private void UpdateBar()
		{
			// For example, MaxCapasity 100 and curCapasity 25 give a slider value of 0.25 and a
			// stamp size of a quarter of the cached one.
			float fill = this.curCapasity / this.MaxCapasity;
			this.io.hud.SetSliderValue(fill);
			if (this.explode != null && this.explode.drawerList.Count > 0)
			{
				this.explode.drawerList.FirstOrDefault<Drawer>().STAMP_SIZE = this.cashedStampSize * fill;
			}
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			// A broken barrel offers nothing. Otherwise the held item decides the callback: no
			// item gives NoSelectItem, a non-canister gives NoFuelItem, a canister of another
			// non-empty liquid type gives NoTypeLiquid, and anything else gives FillUp, all at
			// priority 5.
			if (this.isBroke)
			{
				return new List<Interaction>();
			}
			this.user = user;
			Item currentItem = user.inventory.GetCurrentItem();
			CanisterItem canisterItem = (!(currentItem != null)) ? null : currentItem.GetComponent<CanisterItem>();
			// Putting the canister away mid-refill ends the process, and nothing is offered on
			// that call.
			if (canisterItem == null && this.isRefillProcess)
			{
				this.StopRefillProcess();
				return new List<Interaction>();
			}
			this.canisterItem = canisterItem;
			if (currentItem == null)
			{
				return new List<Interaction>
				{
					new GenericInteraction(this.contextHelpDLString.Value, InteractionType.USE, this.io, new GenericInteraction.InteractionActivationCallback(this.NoSelectItem), 5)
				};
			}
			if (canisterItem == null)
			{
				return new List<Interaction>
				{
					new GenericInteraction(this.contextHelpDLString.Value, InteractionType.USE, this.io, new GenericInteraction.InteractionActivationCallback(this.NoFuelItem), 5)
				};
			}
			if (canisterItem.liquidType != DecalFXObj.DecalE.No && canisterItem.liquidType != this.liquidType)
			{
				return new List<Interaction>
				{
					new GenericInteraction(this.contextHelpDLString.Value, InteractionType.USE, this.io, new GenericInteraction.InteractionActivationCallback(this.NoTypeLiquid), 5)
				};
			}
			return new List<Interaction>
			{
				new GenericInteraction(this.contextHelpDLString.Value, InteractionType.USE, this.io, new GenericInteraction.InteractionActivationCallback(this.FillUp), 5)
			};
		}

		public void Broke()
		{
			// Zeroing the capacity also ends any SpillHit loops still running.
			this.curCapasity = 0f;
			this.isBroke = true;
		}

		private void FillUp(GameObject activator, Interaction interaction)
		{
			// An empty untyped canister is swapped for a fresh copy of TartgetCanisterItem that is
			// set to this barrel's liquid.
			if (this.canisterItem.liquidType == DecalFXObj.DecalE.No && this.canisterItem.currentCapasity <= 0f)
			{
				this.canisterItem = this.CreateTargetItem(this.user.inventory);
			}
			this.isRefillProcess = true;
			base.StartCoroutine(this.RefillProcess(this.canisterItem));
		}

		private void StopRefillProcess()
		{
			// Clearing isRefillProcess also makes a running RefillProcess loop exit on its next
			// check.
			base.StopCoroutine(this.RefillProcess(this.canisterItem));
			this.canisterItem.ShowBar(false);
			this.ShowBar(false);
			AppController.instance.audio.Stop(this.canisterItem.gameObject, AudioBank.AudioSample.Canister_Fill, FMOD.Studio.STOP_MODE.IMMEDIATE);
			this._isFillPlaying = false;
			this.isRefillProcess = false;
		}

		private IEnumerator RefillProcess(CanisterItem canister)
		{
			canister.StopSpillGas(null, null);
			this.UpdateBar();
			canister.UpdateBarValue();
			this.ShowBar(true);
			// Each frame moves speed × deltaTime from the barrel into the canister; for example,
			// speed 10 at 0.02 s moves 0.2. The loop ends when the barrel empties, the canister is
			// full, the io turns inactive or the flag is cleared.
			while (this.curCapasity > 0f && canister.currentCapasity < canister.maxCapasity && this.io.isActive && this.isRefillProcess)
			{
				canister.ShowBar(true);
				this.curCapasity -= this.speed * Time.deltaTime;
				canister.currentCapasity += this.speed * Time.deltaTime;
				canister.UpdateBarValue();
				this.UpdateBar();
				// The flag ensures the fill sound is started once per refill rather than every
				// frame.
				if (!this._isFillPlaying)
				{
					AppController.instance.audio.Play(canister.gameObject, AudioBank.AudioSample.Canister_Fill, false);
					this._isFillPlaying = true;
				}
				yield return new WaitForEndOfFrame();
			}
			// Only an emptied barrel is disarmed and broken; a full canister or an interrupted
			// refill leaves it usable.
			if (this.curCapasity <= 0f)
			{
				this.DisarmTrap();
			}
			canister.ShowBar(false);
			this.ShowBar(false);
			AppController.instance.audio.Stop(canister.gameObject, AudioBank.AudioSample.Canister_Fill, FMOD.Studio.STOP_MODE.IMMEDIATE);
			this._isFillPlaying = false;
			this.isRefillProcess = false;
			yield break;
		}

		private IEnumerator SpillHit(BarrelFuelInteractable.HitEffect hitEffect)
		{
			// The drawer is called every frame while the barrel drains at the refill speed.
			// Several spills running at once drain it proportionally faster.
			while (this.curCapasity > 0f)
			{
				yield return new WaitForEndOfFrame();
				hitEffect.StartDrawer(this.liquidType);
				this.curCapasity -= this.speed * Time.deltaTime;
			}
			hitEffect.StopDrawer();
			yield return new WaitForEndOfFrame();
			hitEffect.Destruct();
			yield break;
		}

		private void NoSelectItem(GameObject activator, Interaction interaction)
		{
			// Each message is a localization key looked up in the interactable category and shown
			// on the user's HUD.
			string token = "I need a canister";
			this.user.hud.Say(LocalizationStrings.Get(token, LocalizationStrings.Category_Interactable));
		}

		private void NoFuelItem(GameObject activator, Interaction interaction)
		{
			string token = "I can not fill it";
			this.user.hud.Say(LocalizationStrings.Get(token, LocalizationStrings.Category_Interactable));
		}

		private void NoTypeLiquid(GameObject activator, Interaction interaction)
		{
			string token = "I can not fill it, because this item is not empty";
			this.user.hud.Say(LocalizationStrings.Get(token, LocalizationStrings.Category_Interactable));
		}

		public void HitReactionCallback(GameObject hitObj)
		{
			// Each of oil, water and acid maps to its own splash prefab; any other liquid type
			// leaves prefab null.
			ParticleSystem prefab = null;
			if (this.liquidType == DecalFXObj.DecalE.Oil)
			{
				prefab = this.pref_gasSplash;
			}
			else if (this.liquidType == DecalFXObj.DecalE.Water)
			{
				prefab = this.pref_waterSplash;
			}
			else if (this.liquidType == DecalFXObj.DecalE.Acid)
			{
				prefab = this.pref_acidSplash;
			}
			BarrelFuelInteractable.HitEffect hitEffect = new BarrelFuelInteractable.HitEffect(prefab, this.drawerPref, base.transform, hitObj.transform.position);
			this.hitEffectList.Add(hitEffect);
			base.StartCoroutine(this.SpillHit(hitEffect));
		}

		private CanisterItem CreateTargetItem(CharacterInventory inventory)
		{
			// The current slot index is remembered because the held item is destroyed and
			// replaced, and the original index is reselected afterwards. The new item is
			// registered with the episode's interactables before it is taken.
			int currentItemIndex = inventory.currentItemIndex;
			inventory.DestroyItem(inventory.GetCurrentItem());
			Item newItem = UnityEngine.Object.Instantiate<Item>(this.TartgetCanisterItem, null);
			EpisodeController.instance.interactables.RegisterInteractabe(newItem.GetComponent<InteractableObject>());
			inventory.TakeItem(newItem, true);
			inventory.SelectItem(currentItemIndex);
			CanisterItem canister = newItem.GetComponent<CanisterItem>();
			canister.currentCapasity = 0f;
			canister.liquidType = this.liquidType;
			return canister;
		}

		public override void DisarmTrap()
		{
			// Highlights and HUD are removed before Broke zeroes the capacity.
			foreach (ItemHighlight itemHighlight in base.GetComponentsInChildren<ItemHighlight>())
			{
				itemHighlight.Disable();
			}
			this.io.DestroyHud();
			this.Broke();
		}

		public DecalFXObj.DecalE liquidType;

		public float MaxCapasity;

		/// <summary>
		/// The capacity is shared by the refill and spill coroutines and is reset to 0 by Broke.
		/// </summary>
		public float curCapasity;

		public float speed;

		public Item TartgetCanisterItem;

		private ParticleSystem pref_gasSplash;

		private ParticleSystem pref_waterSplash;

		private ParticleSystem pref_acidSplash;

		private CanisterItem canisterItem;

		private CharacterBase user;

		private float cashedStampSize;

		private Explodable explode;

		private Drawer drawerPref;

		private bool isBroke;

		private List<BarrelFuelInteractable.HitEffect> hitEffectList = new List<BarrelFuelInteractable.HitEffect>();

		private bool isRefillProcess;

		private bool _isFillPlaying;

		/// <summary>
		/// Pairs a splash particle instance with a drawer instance, both parented to the barrel at
		/// the hit point.
		/// </summary>
		private class HitEffect
		{
			public HitEffect(ParticleSystem prefab, Drawer drawerPref, Transform parent, Vector3 position)
			{
				this.AddEffect(prefab, drawerPref, parent, position);
			}

			public void AddEffect(ParticleSystem prefab, Drawer drawerPref, Transform parent, Vector3 position)
			{
				this.hitObj = parent.gameObject;
				// The instances are parented with world position kept and then moved onto the hit
				// position.
				this.particle = UnityEngine.Object.Instantiate<ParticleSystem>(prefab, parent.transform, true);
				this.drawer = UnityEngine.Object.Instantiate<Drawer>(drawerPref, parent.transform, true);
				this.particle.transform.position = position;
				this.drawer.transform.position = position;
				this.particle.gameObject.SetActive(true);
			}

			public void StartDrawer(DecalFXObj.DecalE liquidType)
			{
				this.drawer.BeginLineDecal(liquidType);
				this.drawer.AddPuddleDecal(liquidType);
			}

			public void StopDrawer()
			{
			}

			public void Destruct()
			{
				// Both instantiated objects are destroyed, so the effect cannot be reused
				// afterwards.
				this.hitObj = null;
				UnityEngine.Object.Destroy(this.particle.gameObject);
				UnityEngine.Object.Destroy(this.drawer.gameObject);
			}

			public GameObject hitObj;

			public ParticleSystem particle;

			public Drawer drawer;
		}
	}
}
