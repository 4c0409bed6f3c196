/*
 * Drives a character's Spine-based Animator from gameplay code by setting its parameters and
 * triggers, and manages the visual effects attached to it. Init must run first: it finds the
 * Animator under visuals, caches its renderer and Spine components, initialises the animator
 * behaviours, applies the highlight and spawns hidden censure and flame effects, and the other
 * methods rely on those references. Per-frame calls to UpdateState feed movement and life-state
 * flags, turn the visuals toward the camera and flip the sprite. Attack and shortcut requests
 * store a callback that a later animation event completes, and ResetAll cancels any pending
 * callback before a new action starts.
 */
using UnityEngine;
using Characters.Shared.AnimatorBehaviours;
using Assets.Scripts.Misc.EmmiterPool;
using System;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;

public class CharacterAnimations : CharacterBase
{
	/// <summary>
	/// Root of the rendered character; Init searches it for the Animator, and the effect prefabs
	/// are parented to it.
	/// </summary>
	public Transform visuals;
	/// <summary>
	/// When set before Init runs, the Animator starts with its lay bool on.
	/// </summary>
	public bool layDown = false;

	public enum ActionAnimationId
	{
		SMOKE,
		PUKE,
		DANCE,
		SIT,
		ACTION0,
		CALL,
		DRINK,
		PICKUP
	};

	public enum HighlightType
	{
		NONE,
		NORMAL,
		SPECIAL,
		ALLIED,
		TARGET
	}

	/// <summary>
	/// Animator found under visuals in Init; it is null until then, so calling other methods first
	/// throws.
	/// </summary>
	public Animator anim { get; private set; }

	/// <summary>
	/// Pending attack or shortcut callback; ProcessAnimationEvent invokes it with true and ResetAll
	/// with false, and both clear it, so it fires at most once.
	/// </summary>
	private OnAnimationEvent animationEvent;
	public CensureEffect censureEffect;
	public FlameEffect flameEffect;

	private Renderer rend;
	private Spine.Unity.SkeletonUtility skeleton;
	private Spine.Unity.SkeletonAnimator skeletonAnimator;
	public HighlightType highlightType;

	bool visualPartEnabled = true;

	/// <summary>
	/// Name of the skin chosen by SetupSkin; it stays empty until a skin is applied.
	/// </summary>
	public string curSkin = string.Empty;
	/// <summary>
	/// Animator bool currently held on by StartActionFrame or StartActionByName; it is cleared
	/// before the next one starts.
	/// </summary>
	string curentAnimationName = String.Empty;

	public override void Init()
	{
		base.Init();

		anim = visuals.GetComponentInChildren<Animator>();
		rend = anim.GetComponent<Renderer>();
		skeleton = anim.GetComponent<Spine.Unity.SkeletonUtility>();
		skeletonAnimator = anim.GetComponent<Spine.Unity.SkeletonAnimator>();

		// Player-tagged characters run with the skeleton animation filter off; all others get it
		// on, with a random phase from SetupSkeletonAnimatorFilter.
		if (gameObject.CompareTag("PlayerCharacter"))
			skeletonAnimator.animFilter.enabled = false;
		else
		{
			skeletonAnimator.animFilter.enabled = true;
			SetupSkeletonAnimatorFilter();
		}

		// Both behaviour kinds receive this GameObject so their state callbacks can reach the
		// character's components.
		foreach (CharacterAnimatorBehaviour ab in anim.GetBehaviours<CharacterAnimatorBehaviour>())
		{
			ab.Init(gameObject);
		}

		foreach (CharacterBossAnimatorBehaviour ab in anim.GetBehaviours<CharacterBossAnimatorBehaviour>())
		{
			ab.Init(gameObject);
		}

		// Must follow the renderer lookup above, because the highlight is applied as a property
		// block on rend.
		UpdateHightlight();

		// The censure effect sits at the visuals origin and stays hidden until SetActive(true) is
		// called.
		GameObject censure_object = GameObject.Instantiate(Game.context.config.characters.censurePrefab, visuals) as GameObject;
		censure_object.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		censure_object.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		censureEffect = censure_object.GetComponent<CensureEffect>();
		censureEffect.SetActive(false);

		// The flame effect is offset 0.5 along local z from the visuals and also starts hidden.
		GameObject flame_object = GameObject.Instantiate(Game.context.config.characters.flamePrefab, visuals) as GameObject;
		flame_object.transform.localPosition = new Vector3(0.0f, 0.0f, 0.5f);
		flame_object.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		flameEffect = flame_object.GetComponent<FlameEffect>();
		flameEffect.SetActive(false);

		if (layDown)
		{
			anim.SetBool("lay", true);
		}
	}

	public override void Reset()
	{
		ResetAll();
	}

	public void UpdateState(float speed, bool isRunning, Vector3 direction, bool isDead, bool isConcious, bool isCarrying, bool isLifted)
	{
		// Skips all work while the visual part is missing or inactive, so animator parameters are
		// not updated then.
		if (visuals == null) return;
		if (!visuals.gameObject.activeSelf) return;

		// Parameters are written only when the Animator is enabled; the rotation and flipping
		// below still run.
		if (anim.enabled)
		{
			anim.SetFloat("Speed", speed);
			anim.SetFloat("IsRunning", isRunning ? 1.0f : 0.0f);

			anim.SetBool("Dead", isDead);
			// Unconcious receives isConcious unchanged, and below the same flag triggers ground
			// tilting just like isDead.
			anim.SetBool("Unconcious", isConcious);
			anim.SetBool("Carrying", isCarrying);
		}

		// Visuals keep only the camera's yaw, so the sprite faces the camera horizontally before
		// any tilt is added.
		visuals.rotation = Quaternion.Euler(0.0f, Camera.main.transform.eulerAngles.y, 0.0f);
		
		// Lying characters that are not being carried get tilted so their up axis matches the
		// ground normal below them.
		if (isDead || isConcious)
		{
			if (!isLifted)
				visuals.rotation *= GetRotationToTheGround();
		}
		
		// A dead zone of ±0.2 on direction.x leaves the facing unchanged; e.g. x = 0.1 keeps the
		// previous FlipX, x = 0.5 faces right and x = -0.5 faces left.
		if (direction.x > 0.2f)
		{
			skeleton.skeletonRenderer.skeleton.FlipX = false;
		}
		else if (direction.x < -0.2f)
		{
			skeleton.skeletonRenderer.skeleton.FlipX = true;
		}

		// The flame sprite is mirrored whenever the cached transform has a negative x scale,
		// independent of the Spine FlipX set above.
		flameEffect.FlipSpriteX(cashedTransform.localScale.x < 0.0f);
	}

	public void SetHighlightType(HighlightType newHighlightType)
	{
		if(newHighlightType != highlightType)
		{
			highlightType = newHighlightType;
		}
		// The highlight is reapplied even when the type has not changed.
		UpdateHightlight();
	}

	public void MarkAsSpecial()
	{
		highlightType = HighlightType.SPECIAL;
		UpdateHightlight();
	}

	/// <summary>
	/// Player-tagged characters never receive highlight properties; every other character gets the
	/// config's property block for the current highlightType.
	/// </summary>
	private void UpdateHightlight()
	{
		if(gameObject.CompareTag("PlayerCharacter"))
		{
			return;
		}

		var materialProperties = Game.context.config.characters.GetCharacterHighlight(highlightType);
		rend.SetPropertyBlock(materialProperties);
	}

	public void ShowDeath()
	{
		ResetAll();

		// Fall is triggered only when layer 0 is in neither the Lay nor the Unconcioness state, so
		// a character that is already lying does not fall again.
		if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Lay"))
		{
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Unconcioness"))
				anim.SetTrigger("Fall");
		}
	}

	public void ShowBossDeath(CharacterBossAnimatorBehaviour.BossDeathTypeE animType)
	{
		ResetAll();
		// DeathAnimation passes the boss death type to the animator as an integer; the Fall check
		// that follows matches ShowDeath.
		anim.SetInteger("DeathAnimation", (int)animType);

		if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Lay"))
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Unconcioness"))
				anim.SetTrigger("Fall");
	}

	public void SetFlameEffect(bool value)
	{
		flameEffect.SetActive(value);
	}

	public void SetOnFire()
	{
		anim.SetTrigger("SetOnFire");
	}

	public void ShowFireDeath()
	{
		anim.SetTrigger("FireDeath");
	}

	public void ShowAcidDeath()
	{
		anim.SetTrigger("AcidDeath");
	}

	public void ShowElectroDeath()
	{
		anim.SetTrigger("ElectroDeath");
	}

	public void ShowThrow()
	{
		anim.SetTrigger("Throw");
	}

	public void LayDown(bool state)
	{
		anim.SetBool("lay", state);
	}

	public void PlayWalkAnim()
	{
		anim.SetBool("PlayWalkAnim", true);
	}

	public void StopWalkAnim()
	{
		anim.SetBool("PlayWalkAnim", false);
	}

	/// <summary>
	/// Maps an action id to its Animator bool name; PICKUP maps to lift_start rather than its enum
	/// name, and an unlisted value gives an empty string.
	/// </summary>
	public static string ActionAnimationIdToString(ActionAnimationId id)
	{
		switch (id)
		{
			case ActionAnimationId.SMOKE:
				{
					return "smoke";
				}

			case ActionAnimationId.PUKE:
				{
					return "puke";
				}

			case ActionAnimationId.DANCE:
				{
					return "dance";
				}

			case ActionAnimationId.SIT:
				{
					return "sit";
				}

			case ActionAnimationId.ACTION0:
				{
					return "action0";
				}

			case ActionAnimationId.CALL:
				{
					return "call";
				}

			case ActionAnimationId.DRINK:
				{
					return "drink";
				}

			case ActionAnimationId.PICKUP:
				{
					return "lift_start";
				}
		}

		return string.Empty;
	}

    /// <summary>
    /// Clears the previously held action bool, jumps layer 0 to animationName at normalized time
    /// playTime, and freezes the Animator with speed 0, so a single frame stays on screen until a
    /// later call sets the speed back to 1.
    /// </summary>
    public void StartActionFrame(string animationName, float playTime)
    {
        if(curentAnimationName != String.Empty)
        {
			anim.SetBool(curentAnimationName.ToString().ToLower(), false);
        }
        curentAnimationName = animationName;
        anim.Play(animationName, 0, playTime);
        anim.speed = 0;
    }

	/// <summary>
	/// Turns the previous action bool off and the named one on, then resumes playback at normal
	/// speed; the stored name is lowercased.
	/// </summary>
	public void StartActionByName(string animationName)
	{
		if (curentAnimationName != String.Empty)
		{
			anim.SetBool(curentAnimationName, false);
		}
        curentAnimationName = animationName.ToString().ToLower();
		anim.SetBool(animationName, true);
        anim.speed = 1;
	}

	/// <summary>
	/// Sets the bool named by the lowercased enum name, e.g. SMOKE sets smoke; curentAnimationName
	/// is not updated here.
	/// </summary>
	public void StartAction(ActionAnimationId animationid)
	{
		anim.SetBool(animationid.ToString().ToLower(), true);
		anim.speed = 1;
	}

	/// <summary>
	/// First clears the name-based action, but only if its name is longer than one character, then
	/// clears the bool from ActionAnimationIdToString and restores speed 1; e.g. StopAction(PICKUP)
	/// clears lift_start.
	/// </summary>
	public void StopAction(ActionAnimationId animationid)
	{
        if (curentAnimationName != String.Empty && curentAnimationName.Length > 1)
        {
            anim.SetBool(curentAnimationName, false);
            curentAnimationName = string.Empty;
        }
		string animationName = ActionAnimationIdToString(animationid);
		if (animationName != string.Empty)
		{
			anim.SetBool(animationName, false);
			anim.speed = 1;
		}
	}

	public void BecameLifted()
	{
		anim.SetBool("Lifted", true);
	}

	public void BecameUnLifted()
	{
		anim.SetBool("Lifted", false);
	}

	/// <summary>
	/// true leaves only the shadow rendered; false renders the character with shadows on.
	/// </summary>
	public void SwitchVisibility(bool newState)
	{
		anim.GetComponent<Renderer>().shadowCastingMode = newState ? UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly : UnityEngine.Rendering.ShadowCastingMode.On;
	}

	public void PlayAttackAnimation(int index)
	{
		PlayAttackAnimation(index, null);
	}

	/// <summary>
	/// ResetAll runs first, so an older pending callback is reported as failed before onHit
	/// replaces it; the trigger is Attack plus the index, e.g. index 1 gives Attack1.
	/// </summary>
	public void PlayAttackAnimation(int index, OnAnimationEvent onHit)
	{
		ResetAll();

		anim.SetTrigger("Attack" + index);
		animationEvent = onHit;
	}

	public void PlayShortcutAnimation(OnAnimationEvent onHit)
	{
		ResetAll();

		anim.SetTrigger("Shortcut");
		animationEvent = onHit;
	}

	public delegate void OnAnimationEvent(bool success);

	/// <summary>
	/// Reports success to the pending callback once, then clears it so repeated events do nothing.
	/// </summary>
	public void ProcessAnimationEvent()
	{
		if (animationEvent != null)
			animationEvent(true);
		animationEvent = null;
	}

	void ResetAnimationEvent()
	{
		if (animationEvent != null)
			animationEvent(false);
		animationEvent = null;
	}

	public void ShowVisualPart()
	{
		visualPartEnabled = true;
		visuals.gameObject.SetActive(true);
	}

	public void HideVisualPart()
	{
		visualPartEnabled = false;
		visuals.gameObject.SetActive(false);
	}

    public void SetupSkin(string archetypeId)
	{
		// Skins are matched by the prefix archetypeId_gender; e.g. archetype guard on a
		// FEMALE-tagged character matches names starting with guard_female.
		string gender = AllTheTags.HasTag(gameObject, "FEMALE") ? "female" : "male";
		
		var availableSkeletons = skeletonAnimator.skeleton.Data.Skins.Where(s => s.Name.StartsWith(archetypeId + "_" + gender));
		// Ordering by a fresh random value for each element picks one matching skin at random;
		// with no match the current skin stays.
		var selectedSkin = availableSkeletons.OrderBy(s => UnityEngine.Random.value).FirstOrDefault();
	
		if (selectedSkin != null)
		{
			curSkin = selectedSkin.Name;
			skeletonAnimator.skeleton.SetSkin(selectedSkin.Name);
		}
	}

	public void ShowAnihilation()
	{
		EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.Anihilation, visuals, false, 15f);
	}

	public void ShowBloodStrike(int damage)
	{
		EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.BloodStrike, visuals, false, 15f);
	}

	public void ShowDustStrike(int damage)
	{
		if (health.IsUnconcious() || health.IsDead()) return;
		// If a player is already lying dead or unconscious why showing a meaningless effect?
		EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.Dust, visuals, false, 15f);
	}

	public void ShowOneShotCall()
	{
		anim.SetTrigger("OneShotCall");
	}

	public void MarkInBag()
	{
		anim.SetBool("InBag", true);
	}

	public void SetHidden(bool isHidden)
	{
		anim.SetBool("Hidden", isHidden);
	}

	public bool isHidden { get; private set; }
	public bool isDriving { get; set; }

	public bool isCached { get; set; }

	/// <summary>
	/// Hides or shows the PlayerMarker child, the collider and the mesh renderer together, and
	/// isHidden holds the inverse of isEnabled.
	/// </summary>
	public void SetVisualsEnabled(bool isEnabled)
	{
		isHidden = !isEnabled;
		visuals.FindChild("PlayerMarker").gameObject.SetActive(isEnabled);
		GetComponent<CapsuleCollider>().enabled = isEnabled;
		anim.GetComponent<MeshRenderer>().enabled = isEnabled;
	}

	/// <summary>
	/// Clears the Attack0 and Attack1 triggers and the carry and lift bools, then cancels any
	/// pending attack callback with false.
	/// </summary>
	void ResetAll()
	{
		anim.ResetTrigger("Attack0");
		anim.ResetTrigger("Attack1");
		anim.SetBool("Carrying", false);
		anim.SetBool("Lifted", false);
		ResetAnimationEvent();
	}

	public void ShowPickupAnim()
	{
		anim.SetTrigger("Pickup");
	}

	public delegate void OnPickupItemEvent(CharacterInventory getComponent);
	OnPickupItemEvent _onItemPickupCallback;
	CharacterInventory _pickupInventory;

	/// <summary>
	/// PLAYER-tagged characters play the pickup animation and defer the callback until
	/// OnItemPickup; other characters get the callback at once.
	/// </summary>
	public void ShowItemPickup(CharacterInventory inventory, OnPickupItemEvent onItemPickup)
	{
		if (AllTheTags.HasTag(gameObject, "PLAYER"))
		{
			ShowPickupAnim();
			_pickupInventory = inventory;
			_onItemPickupCallback = onItemPickup;
		}
		else
		{
			onItemPickup(inventory);
		}
	}

	/// <summary>
	/// Completes a deferred pickup once, then clears the stored inventory and callback.
	/// </summary>
	public void OnItemPickup()
	{
		if (_onItemPickupCallback != null)
			_onItemPickupCallback(_pickupInventory);
		_onItemPickupCallback = null;
		_pickupInventory = null;
	}

	/// <summary>
	/// Casts down along the visuals' negative up axis; on a hit it returns the rotation that turns
	/// up onto the surface normal, otherwise identity.
	/// </summary>
	public Quaternion GetRotationToTheGround()
	{
		RaycastHit raycastHit = new RaycastHit();
		if (Physics.Raycast(visuals.position, -visuals.up, out raycastHit))
		{
			var rotaion = Quaternion.FromToRotation(visuals.up, raycastHit.normal);
			return rotaion;
		}
		return Quaternion.identity;
	}

	public void RotateToVectorUp()
	{
	}

	/// <summary>
	/// Sets target 5 and a random current step: a roll in (0, 0.2] gives 1, (0.2, 0.4] gives 2,
	/// (0.4, 0.6] gives 3, (0.6, 0.8] gives 4, and anything else, including exactly 0 or above 0.8,
	/// keeps def 0; e.g. 0.5 gives 3.
	/// </summary>
	void SetupSkeletonAnimatorFilter()
	{
		skeletonAnimator.animFilter.target = 5;
		skeletonAnimator.animFilter.def = 0;
		skeletonAnimator.animFilter.current = skeletonAnimator.animFilter.def;

		float randomCor = UnityEngine.Random.Range(0, 1.0f);
		if (randomCor > 0f && randomCor <= 0.2f)
		{
			skeletonAnimator.animFilter.current = 1;
			return;
		}

		if (randomCor > 0.2f && randomCor <= 0.4f)
		{
			skeletonAnimator.animFilter.current = 2;
			return;
		}

		if (randomCor > 0.4f && randomCor <= 0.6f)
		{
			skeletonAnimator.animFilter.current = 3;
			return;
		}

		if (randomCor > 0.6f && randomCor <= 0.8f)
		{
			skeletonAnimator.animFilter.current = 4;
			return;
		}
	}

}
