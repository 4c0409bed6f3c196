/*
 * Lets an object catch fire or dissolve in acid, each with its own health pool. Awake records each
 * renderer's original material color and, on two specific layers, attaches one FirePS per
 * renderer. StartBurn and AcidBurn swap or tint the materials and run a coroutine that animates
 * them over fireTime seconds while the fire effects fade. Burning also stamps a decal, publishes a
 * flame message, spawns an optional damage dealer and may reveal an outcome object. With disappear
 * set, the renderers and this object are destroyed at the end. isBurning and isBurningAcid let
 * each path start only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;

using Assets.Scripts.Audio;

using Interactables.ColliderFragmenters;
using Interactables.Items.Base;
using Interactables.Items.Base.VolumeBuilders;
using Interactables.Traps;

using PigeonCoopToolkit.Effects.Trails;

using UnityEngine;
using Assets.Scripts.Lib.Transport;

public class Flamable : MonoBehaviour

{
    /// <summary>
    /// Filled from child renderers in Awake when left empty and ignoreChild is off.
    /// </summary>
    public List<MeshRenderer> renderers;

    /// <summary>
    /// Spawned once by StunExplode when burning starts; when null, no blast is spawned.
    /// </summary>
    public GameObject damageDealerPrefab;

    public Drawer DrawerObj;

    /// <summary>
    /// When set, the fire decal is limited to this box.
    /// </summary>
    public BoxCollider BoundFlamable;

    /// <summary>
    /// Detached and activated when either kind of burn begins.
    /// </summary>
    public GameObject outcome;

    /// <summary>
    /// Dissolve the materials and destroy the object at the end, instead of darkening it.
    /// </summary>
    public bool disappear;

    public bool ignoreChild;

    public bool isBurning;

    public bool isBurned;

    public bool isBurningAcid;

    /// <summary>
    /// Blocks fire damage and StartBurn, leaving only acid.
    /// </summary>
    public bool onlyAcid;

    private bool _hasFire;

    private float _speed;

    private bool _isAcidBurn;

    public System.Action OnStartBurning = null;

    public AudioBank.AudioSample ExplodeSound;

    /// <summary>
    /// Duration in seconds of both burn animations.
    /// </summary>
    private float fireTime=10;



    private float acidTime=5;

    public float health = 100;

    public bool isAcid=true;

    public float acidHealth = 100;

    private readonly List<FirePS> firePS = new List<FirePS>();

    /// <summary>
    /// Original shared-material color per renderer. The fire tint lerps from these colors, and the
    /// keys are the renderers whose materials are changed.
    /// </summary>
    private readonly Dictionary<MeshRenderer, Color> rendererColors =
            new Dictionary<MeshRenderer, Color>();

    // Audio
    public AudioBank.AudioSample OnBurnSound = AudioBank.AudioSample.Fire;

    public void Awake()
    {
        // Adds and initializes a Drawer when none is assigned, so decal stamping has a target.
        if (DrawerObj == null)
        {
             DrawerObj = gameObject.AddComponent<Drawer>();
             DrawerObj.Init();
        }
        _hasFire = false;
        if (!ignoreChild && renderers.Count == 0) {
            renderers.AddRange(GetComponentsInChildren<MeshRenderer>());
        }
        GenerateFire();
    }

    public bool GetBurning()
    {
        return isBurning;
    }

    private void GenerateFire() {

        foreach (var renderer in renderers) {
            if (renderer != null) {
                // Dictionary.Add throws if the same renderer appears twice in the list.
                rendererColors.Add(renderer, renderer.sharedMaterial.color);
            }
            if (renderer != null && (gameObject.layer == 19 || gameObject.layer == 10)) //Item or ItemLow
            {
                _hasFire = true;
                firePS.Add(CreateFirePs(renderer)); //Костыль :(
            }
        }

    }

	/// <summary>
	/// Damage lands only while health is positive. Burning starts on the first call made after
	/// health has dropped to zero or below, not on the call that crosses zero. Example: health 100
	/// and two hits of 60 leave -20 with no fire; a third call starts the burn.
	/// </summary>
	public void AddDamageSelf(float value)
	{
        if (onlyAcid) return;

		if (health>0)
		{
			health = health - value;
		}
		else
		{
            health=0;

            StartBurn();

		}		
	}

    /// <summary>
    /// Follows the AddDamageSelf pattern: acid takes effect on the call after acidHealth is used
    /// up. That call and each later one need a BoxCollider here, make any Item pickable, mark any
    /// trap used and flag any Transport destroyed. AcidBurn itself runs only once.
    /// </summary>
    public void AddAcidDamageSelf(float value)
    {
        if (!isAcid) return;
        if (acidHealth > 0)
        {
            acidHealth = acidHealth - value;
        }
        else
        {
            _isAcidBurn = true;

            var item = gameObject.GetComponent<Item>();
            var tempCollider = gameObject.GetComponent<BoxCollider>();
            // _speed is the sum of the collider's size axes, divided by 1.5 once that sum reaches
            // 3. Size (1,1,1) gives 2; size (0.5,0.5,0.5) gives 1.5.
            _speed = tempCollider.size.x + tempCollider.size.y + tempCollider.size.z < 3
                ? tempCollider.size.x + tempCollider.size.y + tempCollider.size.z
                : (tempCollider.size.x + tempCollider.size.y + tempCollider.size.z) / 1.5f;
            if (item != null)
            {
                item.SetPickable();
            }
            var trap = gameObject.GetComponent<TrapBase>();
            if (trap != null)
            {
                trap.SetUsed(null, true);
            }
            var car = gameObject.GetComponent<Transport>();
            if (car != null)
            {
                car.IsDestroyed = true;
            }
            acidHealth = 0;

            AcidBurn();
        }
    }

    #region Special cases

    /// <summary>
    /// Plays ExplodeSound unless it is None, then spawns the prefab here and deals its damage with
    /// no exclusion and an empty ID.
    /// </summary>
    protected virtual void StunExplode()
    {
        
        if (damageDealerPrefab == null)
            return;

        if(ExplodeSound != AudioBank.AudioSample.None)
            AppController.instance.audio.PlayOneShot(ExplodeSound, gameObject);
        var go = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity);
        var dd = go.GetComponent<DamageDealerBase>();
        if (dd != null)
        {
            dd.DealDamage();
        }
    }
    #endregion

    #region Burn

    /// <summary>
    /// Loads the fire prefab from Resources and parents it at the renderer's origin. Init then
    /// sizes it from that renderer's collider and mesh.
    /// </summary>
    private FirePS CreateFirePs(MeshRenderer renderer)
    {

        var go = (GameObject)Instantiate(Resources.Load("Effects/pref_FirePS"));
        var curFire = go.GetComponent<FirePS>();
        curFire.transform.parent = renderer.transform;
        curFire.transform.localPosition = Vector3.zero;
        curFire.Init(renderer);
        return curFire;
    }


    public void StartBurn() {

        if (isBurning || onlyAcid)  return;

        isBurning = true;

        if(OnStartBurning!=null)
        OnStartBurning();

        // Each renderer gets its own instance of the fire-dissolve material, carrying its old main
        // texture, with dissolve starting at 0. Otherwise only the emission color is set to black.
        if (disappear) {
            foreach (var pair in rendererColors) {
                var mainTex = pair.Key.material.GetTexture("_MainTex");
                pair.Key.material = (Material)Instantiate(Resources.Load("Effects/Materials/mat_FireDissolve"));
                pair.Key.material.SetTexture("_MainTex",mainTex);
                pair.Key.material.SetFloat("_Dissolve", 0);
            }
        }
        else {
            foreach (var pair in rendererColors) {
                pair.Key.material.SetColor("_EmissionColor", Color.black);
            }
        }

        StartCoroutine(BurnCor());
    }

    /// <summary>
    /// Unlike StartBurn, this ignores onlyAcid and swaps materials only when disappear is set.
    /// Without disappear, the renderers' materials are left unchanged.
    /// </summary>
    public void AcidBurn()
    {
        if (isBurningAcid) return;

        isBurningAcid = true;

        if (disappear)
        {
            foreach (var pair in rendererColors)
            {
                var mainTex = pair.Key.material;
               
                pair.Key.material = (Material)Instantiate(Resources.Load("Effects/Materials/mat_AcidDissolve"));
                pair.Key.material.SetTexture("_MainTex", mainTex.GetTexture("_MainTex"));
                pair.Key.material.SetFloat("_Dissolve", 0);
            }
        }

        StartCoroutine(BurnCor1());

    }

    private IEnumerator BurnCor() {

        AppController.instance.audio.Play(gameObject, OnBurnSound, false);

        var elapsedTime = 0f;

        var burnedColor = new Color(0.22f, 0.22f, 0.22f);

        // With no BoundFlamable the drawer stamps its default area; otherwise the stamp is
        // confined to that box.
        if (BoundFlamable==null)
          DrawerObj.AddStampDecal(DecalFXObj.DecalE.Fire);
        else DrawerObj.AddFreeStampDecal(DecalFXObj.DecalE.Fire,BoundFlamable);

        Messenger.episode.Publish(new ObjectFlameMessage(this));

        StunExplode();

        if (outcome != null) {
            outcome.transform.SetParent(null);
            outcome.SetActive(true);
        }

        // Runs at least one frame, with progress rising from 0 toward 1 over fireTime. Example: 5
        // s into a 10 s burn, progress 0.5 puts each color halfway between its original and dark
        // grey, or dissolve at 0.5.
        do {
            var progress = elapsedTime / fireTime;

            foreach (var pair in rendererColors) {
                if (disappear) {
                    pair.Key.material.SetFloat("_Dissolve", progress);
                }
                else {
                    pair.Key.material.SetColor("_Color", Color.Lerp(pair.Value, burnedColor, progress));
                }
            }

            if (_hasFire) {
                // Fire strength is 0.2 minus progress. Emission starts at a fifth of each effect's
                // maximum (6 per second for a maximum of 30) and reaches zero at progress 0.2.
                firePS.ForEach(fps => fps.SetForce(0.4f - progress-0.2f));
            }

            elapsedTime += Time.deltaTime;
            yield return null;

        } while (elapsedTime < fireTime);

        if (disappear) {
            foreach (var pair in rendererColors) {
                pair.Key.material.SetFloat("_Range",0);
            }
        }
        // The effects are stopped and detached before the object may be destroyed, so existing
        // particles can finish and each effect removes itself.
        if (_hasFire) {
            firePS.ForEach(fps => {
                fps.SetForce(0);
                fps.Release();
            });
        }

        // Destroy takes effect at the end of the frame, so isBurned and the audio stop below still
        // run.
        if(disappear) Disappear();
        isBurned = true;

        AppController.instance.audio.Stop(gameObject,OnBurnSound, FMOD.Studio.STOP_MODE.IMMEDIATE);
    }

    /// <summary>
    /// Acid counterpart of BurnCor. It has no decal, message, stun blast or color tint, also lasts
    /// fireTime, and never sets isBurned.
    /// </summary>
    private IEnumerator BurnCor1()
    {
        AppController.instance.audio.Play(gameObject, OnBurnSound, false);

        var elapsedTime = 0f;

        if (outcome != null)
        {
            outcome.transform.SetParent(null);
            outcome.SetActive(true);
        }

        do
        {
            var progress = elapsedTime / fireTime;

            foreach (var pair in rendererColors)
            {
                if (disappear)
                {
                    pair.Key.material.SetFloat("_Dissolve", progress);
                }
            }


            if (_hasFire)
            {
                firePS.ForEach(fps => fps.SetForce(0.4f - progress - 0.2f));
            }

            elapsedTime += Time.deltaTime;
            yield return null;

        } while (elapsedTime < fireTime);

        if (disappear)
        {
            foreach (var pair in rendererColors)
            {
                pair.Key.material.SetFloat("_Range", 0);
            }
        }
        
        if (disappear) Disappear();

        AppController.instance.audio.Stop(gameObject,OnBurnSound, FMOD.Studio.STOP_MODE.IMMEDIATE);

    }

    private void Disappear() {
        foreach (var renderer in renderers) {
            // Renderer objects are destroyed one by one as well, which also covers renderers
            // assigned outside this object's hierarchy.
            if (renderer != null) Destroy(renderer.gameObject);
        }
        Destroy(gameObject);
    }

    #endregion

}
