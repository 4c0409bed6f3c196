/*
 * Runs a screen trap that starts on a USE interaction or on its first hit. On start it registers
 * its child location nodes and sends up to maxCount nearby NPCs to free nodes with a "GoToNode"
 * behaviour. It then plays a timed screen show with three decal impacts. A hit after the trap is
 * used drops the screen under physics and damages each character inside the trigger box. Awake
 * must collect nodesTemp before ActivateTrap registers them, and DisarmTrap unregisters them only
 * once the trap was used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Traps {
	[RequireComponent(typeof(Animator))]
	
	public class BigScreenInteractable : TrapBase, InteractionSource, HitReactable {

		public ParticleSystem damagePs;
		public BoxCollider trigger;
		public float radius=100;
		public int maxCount=5;
		public UVRotator planeStart;
		public UVRotator planeLoop;
		public DecalFXObj.DecalE decalSource = DecalFXObj.DecalE.Oil;
		public FSM behavior;
		public GameObject screen;
		public GameObject electricityDemag;
		public Drawer DrawerObj;

		private int damage = 5;
		private bool isShow;
		private List<CharacterHealth> npcList = new List<CharacterHealth>();
		private List<ActorAi> actorsList = new List<ActorAi>();
		private BoxCollider boxCollider;
		/// <summary>
		/// Searched by GetFreeNode; a node's lock state is what keeps two NPCs off the same spot.
		/// </summary>
		private List<TemporalLocationNode> nodes = new List<TemporalLocationNode>();
		/// <summary>
		/// The array form is what gets registered with the location on activation and unregistered
		/// on disarm.
		/// </summary>
		private TemporalLocationNode[] nodesTemp;

		public new void Awake()
		{
			base.Awake();
			boxCollider = GetComponent<BoxCollider>();
			// The screen stays mounted, with no gravity, until DropScreen turns both settings
			// around.
			rb.isKinematic = true;
			rb.useGravity = false;
			if (trigger == null)
			{
				Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
			}
			trigger.isTrigger = true;
			planeStart.gameObject.SetActive(false);
			planeLoop.gameObject.SetActive(false);
			// SetNpcBehavior compares an actor's current behaviour name with this one, so a
			// renamed FSM is not assigned twice.
			this.behavior.name = "GoToNode";
			this.nodesTemp = base.GetComponentsInChildren<TemporalLocationNode>();
			this.nodes.AddRange(this.nodesTemp);
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			if (isUsed)
			{
				return new List<Interaction>();
			}
			List<Interaction> list = new List<Interaction>();
			list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, new GenericInteraction.InteractionActivationCallback(ActivateTrap), 0));
			return list;
		}

		private void ActivateTrap(GameObject activator = null, Interaction interaction = null)
		{
			if (isUsed)
			{
				return;
			}
			// The trap is marked used first, so a second callback or hit during activation returns
			// early or takes the drop branch.
			SetUsed(activator);

			foreach (ItemHighlight item in GetComponentsInChildren<ItemHighlight>())
			{
				item.Disable();
			}
			io.DestroyHud();
			// Nodes must be registered before NPCs are sent to them.
			Location.current.nodes.RegisterNodes(nodesTemp);
			// Each NPC takes the next unlocked node; once none is left, GetFreeNode returns null
			// and the rest are skipped.
			GetNpcInRadius(radius, maxCount).ForEach(e => { 
				SetNpcBehavior(e);
			});
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Broken_Tech_Stuff, gameObject);
			StartCoroutine(ShowScreen());
		}

		public List<ActorAi> GetNpcInRadius(float radius, int maxCount)
		{
			IEnumerable<CharacterBase> allCharacters = EpisodeController.instance.characters.GetAllCharacters();
			// The distance test is strictly below radius, and the player, SPECIAL and BOUNCER
			// characters are excluded. Take runs after ConvertAll, so characters without ActorAi
			// count toward maxCount as nulls, which SetNpcBehavior ignores. The order is
			// GetAllCharacters order, not nearest first: with maxCount 5 and eight characters in
			// range, the first five listed are chosen.
			return allCharacters.Where(c => Vector3.Distance(c.transform.position, transform.position) < radius && !c.gameObject.CompareTag("PlayerCharacter") && !c.gameObject.CompareTag("SPECIAL") && !c.gameObject.HasTag("BOUNCER")).ToList().ConvertAll(e => e.GetComponent<ActorAi>()).Take(maxCount).ToList();
		}


		private void SetNpcBehavior(ActorAi actorAi) {
			LocationNode free = GetFreeNode();
			if (free == null || actorAi == null) {
				return;
			}
			// A skipped actor leaves the node unlocked, so the next actor is offered the same
			// node.
			if (!actorAi.owner.behaviour.name.Equals(behavior.name)) {
				// The target node goes on the blackboard before the behaviour is set, so the FSM
				// can read it.
				actorAi.owner.blackboard.SetValue("DynamicNode", free);
				free.LockBy(EpisodeControllerCharacters.GetActor(actorAi.gameObject));
				actorAi.SetNewBehavior(behavior, true);
			}
		}

		private LocationNode GetFreeNode() {
			// The result is the first unlocked node in child order, or null when all are locked.
			return nodes.Find(e => { return !e.IsLocked(); });
		}

		public void HitReactionCallback(GameObject go)
		{
			if (!isUsed)
			{
				ActivateTrap();
			}
			else
			{
				StartCoroutine(DropScreenCor());
			}
		}
	

		IEnumerator DropScreenCor()
		{
			yield return new WaitForSeconds(0.1f);
			planeLoop.gameObject.SetActive(false);
			damagePs.Stop();
			AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
			// Loop visuals and audio stop first. DropScreen follows, and the 1.5 s wait lets the
			// screen fall before damage is applied.
			DropScreen();
			yield return new WaitForSeconds(1.5f);
			isShow = false;
			SetDamage();
		}

	    void DropScreen()
	    {
			boxCollider.enabled = false;
			rb.isKinematic = false;
			rb.useGravity = true;
			// Vector3.forward is world space, so the impulse points along world -Z whatever the
			// screen's rotation.
			rb.AddForce(-Vector3.forward * 100f, ForceMode.Impulse);
		}

		void SetDamage()
		{
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Breaking_Glass, gameObject);
			IEnumerable<CharacterBase> allCharacters = EpisodeController.instance.characters.GetAllCharacters();
			// The trigger's world-space bounds are tested against each character's pivot position,
			// and every match takes a fixed 200 physical damage.
			List<CharacterBase> charList = allCharacters.Where( e => trigger.bounds.Contains(e.transform.position)).ToList();
			charList.ConvertAll(e => e.GetComponent<CharacterHealth>()).ForEach(e => {
				e.ReceiveDamage(200, DamageType.PHYSICAL, false);
			});
		}
	    /// <summary>
	    /// The start plane shows for 0.5 s, then the loop plane and particles run. Decal impacts
	    /// come 10, 20 and 30 s later. At 40 s the loop plane flickers off, on and off over 0.2 s,
	    /// then particles and audio stop, and isShow clears 1.5 s after that.
	    /// </summary>
	    IEnumerator ShowScreen()
	    {
			AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Tv_Light, false);
			planeStart.gameObject.SetActive(true);
			planeStart.StartRotate();
			yield return new WaitForSeconds(0.5f);
			planeStart.gameObject.SetActive(false);
			planeLoop.gameObject.SetActive(true);
			planeLoop.StartRotate();
			damagePs.Play();
			isShow = true;
			yield return new WaitForSeconds(10);
			DrawerObj.ChangeByImpact(decalSource);
			yield return new WaitForSeconds(10);
			DrawerObj.ChangeByImpact(decalSource);
			yield return new WaitForSeconds(10);
			DrawerObj.ChangeByImpact(decalSource);
			yield return new WaitForSeconds(10);
			planeLoop.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			planeLoop.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			planeLoop.gameObject.SetActive(false);
			damagePs.Stop();
			AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
			yield return new WaitForSeconds(1.5f);
			isShow = false;
			yield return new WaitForSeconds(10);
		}

		

		public override void DisarmTrap() {
			base.DisarmTrap();
			if (isUsed) {
				Location.current.nodes.UnRegisterNodes(nodesTemp);
			}
		}
	}
}
