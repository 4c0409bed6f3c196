/*
 * Drives the live object behind a ground decal. Apply links it to a GroundDecal, orients and sizes
 * its BoxCollider, and assigns an element; the element sets the decal's life, how the element
 * influences its surroundings, and which particle emitter plays. Each frame Update resizes puddles
 * and clouds through EnvDecalsController and deactivates the object once the element is No and its
 * particles are gone. It also triggers the influence either once or repeatedly on a
 * COLLIDER_TRIGGER_TIME timer. An influence overlaps the collider box and pushes this element onto
 * other decals through their DecalsReactionDict rules. It also damages characters and damages
 * Explodable or Flamable objects, so one reaction can spread through neighbouring decals.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DecalFXObj : MonoBehaviour
{
    public EnvDecalsController DecalController;

    public ParticleSystem fireEmmiter;
    public ParticleSystem electroEmmiter;
    public ParticleSystem acidEmmiter;
    public ParticleSystem acidBublesEmmiter;
    public ParticleSystem acidFireEmmiter;
    public ParticleSystem acidCloudEmmiter;
    public ParticleSystem floorWreckEmmiter;
    
    public GroundDecal _groundDecal;
    public GameObject EmmiterContainer;

    /// <summary>
    /// Starts as No until an element is assigned; it is the value matched against each reaction
    /// rule's CurrentElem.
    /// </summary>
    private DecalE _currElement = DecalE.No;

    public Drawer DefaultDrawer;
    public bool SkipParticles;

    public enum DecalE
    {
        No = 0,
        Tire = 1,
        Oil = 2,
        BurningOil = 3,
        Acid = 4,
        BurningAcid = 5,
        Fire = 6,
        Water = 7,
        ElectricWater = 8,
        Electricity = 9,
        AcidCloud = 10,
        FloorWreck = 11,
    }

    /// <summary>
    /// Keyed by the impacting element; each list holds rules whose CurrentElem is compared with
    /// this object's element. It must be assigned before ChangeElemByImpact runs.
    /// </summary>
    public Dictionary<DecalE, List<DecalReactionData>> DecalsReactionDict;

    public BoxCollider ElementCollider;
    
    /// <summary>
    /// Instance IDs of decal objects this one has already pushed its element onto. It is cleared on
    /// Apply and whenever a reaction changes this element, so each neighbouring decal is affected
    /// once per element. Non-decal colliders are never recorded, so characters are hit on every
    /// trigger.
    /// </summary>
    private Dictionary<int, Collider> _impactedCollidersDict = new Dictionary<int, Collider>();
    private float _puddleSizeMult;

    private float _life;
    private float _iD;
    private bool _isActive;

    /// <summary>
    /// Set when the element came from a reaction rather than Apply; Update then never fires the
    /// OneTime trigger for it.
    /// </summary>
    private bool _changedByImpact;

    /// <summary>
    /// LinkGroundDecal has to run before AssignElem, because the emitter setup reads
    /// ElementCollider.size and the ground decal's shape flags.
    /// </summary>
    public void Apply(GroundDecal groundDecal, DecalE element)
    {
        _impactedCollidersDict.Clear();

        // Random start value for the OnUpdate timer, so decals applied together do not all reach
        // COLLIDER_TRIGGER_TIME on the same frame.
        _triggerCount = DecalController.COLLIDER_TRIGGER_TIME * UnityEngine.Random.Range(0f, DecalController.COLLIDER_TRIGGER_TIME);
        LinkGroundDecal(groundDecal);
        _changedByImpact = false;
        AssignElem(element, false);
    }

    private DecalsConfig _decalsConfig;

    public void SetDecalsConfig(DecalsConfig configData)
    {
        _decalsConfig = configData;
    }

    public DecalsConfig GetDecalsConfig()
    {
        return _decalsConfig;
    }

    /// <summary>
    /// Falls back to 1 when no config has been set.
    /// </summary>
    public float GetAcidSpawnChance()
    {
        if (_decalsConfig != null)
        {
            return _decalsConfig.DecalsLifeData.ACID_CLOUD_CHANCE_TO_SPAWN;
        }

        return 1f;
    }

    public float GetLife()
    {
        return _life;
    }

    public void SetLife(float life)
    {
        _life = life;
    }

    public float GetId()
    {
        return _iD;
    }

    public void SetActive(bool isActive)
    {
        _isActive = isActive;
    }

    /// <summary>
    /// A null decal clears the reference but leaves orientation and collider size unchanged.
    /// </summary>
    private void LinkGroundDecal(GroundDecal groundDecal)
    {
        _groundDecal = groundDecal;
        if (_groundDecal != null)
        {
            _iD = _groundDecal.Id;
            if (groundDecal.IsPuddle)
            {
                // Puddles face the midpoint of their TL and TR corners, free stamps copy the
                // bounding collider's rotation, and other shapes face the decal position.
                gameObject.transform.LookAt(
                    (_groundDecal.PosSquareTL + _groundDecal.PosSquareTR) * 0.5f);
            }
            else if (groundDecal.IsFreeStamp)
            {
                gameObject.transform.rotation = _groundDecal.BoundFreeStamp.transform.rotation;
            }
            else
            {
                gameObject.transform.LookAt(_groundDecal.Pos);
            }

            UpdateColliderSize();
        }
    }

    /// <summary>
    /// Expects _groundDecal to be set; the first matching flag wins. Example: a puddle with
    /// BordersDistance 4 and DefaulCollSize 0.5 gives (2, 0.5, 4) * 0.75 = (1.5, 0.375, 3).
    /// </summary>
    public void UpdateColliderSize()
    {
        if (_groundDecal.IsStamp)
        {
            ElementCollider.size = _groundDecal.StampSize;
        }
        else if (_groundDecal.IsPuddle)
        {
            ElementCollider.size = new Vector3(_groundDecal.BordersDistance * 0.5f, _groundDecal.DefaulCollSize, _groundDecal.BordersDistance) * 0.75f;
        }
        else if (_groundDecal.IsCloud)
        {
            ElementCollider.size = new Vector3(_groundDecal.BordersDistance * 0.5f, _groundDecal.BordersDistance * 0.5f, _groundDecal.BordersDistance * 0.5f) * 0.75f;
        }
        else if (_groundDecal.IsFreeStamp)
        {
            ElementCollider.size = Vector3.Scale(_groundDecal.BoundFreeStamp.size, _groundDecal.BoundFreeStamp.transform.localScale) * 1.25f;
        }
        else
        {
            // Line segments stretch their length axis by 1.31, so BordersDistance 2 becomes 2.62.
            ElementCollider.size = new Vector3(_groundDecal.DefaulCollSize, _groundDecal.DefaulCollSize, _groundDecal.BordersDistance * 1.31f);
        }
    }

    public DecalE GetcurrElement()
    {
        return _currElement;
    }

    /// <summary>
    /// Rules are checked in order against the element as it is at that moment. After one rule
    /// fires, a later rule matching the new element can fire in the same call. With no entry for
    /// the impact, nothing changes.
    /// </summary>
    public void ChangeElemByImpact(DecalE impactElem)
    {
        if (DecalsReactionDict.ContainsKey(impactElem))
        {
            foreach (DecalReactionData data in DecalsReactionDict[impactElem])
            {
                if (data.CurrentElem == _currElement)
                {
                    _impactedCollidersDict.Clear();
                    _changedByImpact = true;
                    AssignElem(data.ResultElem, true);
                }
            }
        }
    }
    
    /// <summary>
    /// Sets the ground decal's life from the config first (0 for No), so _decalsConfig must be set
    /// whenever a ground decal is linked and the element is not No.
    /// </summary>
    public void AssignElem(DecalE newElem, bool updateTriangleSet)
    {
        if (_groundDecal != null)
        {
            if(newElem == DecalE.No)
                _groundDecal.SetLife(0);
            else
                _groundDecal.SetLife(_decalsConfig.DecalsLifeData.GetDecalLife(newElem));

        }

        // Emitters are not updated when the element being replaced is Tire, or when SkipParticles
        // is set.
        bool elementWasFloorWreck = _currElement == DecalE.Tire;

        _currElement = newElem;
        // The influence type is recomputed on every assignment, so a OneTime element that already
        // fired becomes pending again if it is reassigned.
        _influenceType = GetInfluenceType(_currElement);

        if(!elementWasFloorWreck && !SkipParticles)
            UpdateEmmiters();
        
        if (_groundDecal != null)
        {
            _groundDecal.Element = _currElement;

            // Apply passes false and reactions pass true, so only changes after creation ask the
            // controller to rebuild the decal's triangles.
            if (updateTriangleSet)
                DecalController.UpdateTriangleSet(_groundDecal);
        }
    }


    public enum InfluenceTypeE
    {
        No = 0,
        OneTime = 1,
        OnUpdate = 2,
    };

    private InfluenceTypeE _influenceType = InfluenceTypeE.No;
    private float _triggerCount = 0;

    /// <summary>
    /// Hazardous elements repeat on a timer, passive ones fire once, and No never fires.
    /// </summary>
    private InfluenceTypeE GetInfluenceType(DecalE elem)
    {
        switch (elem)
        {
            case DecalE.BurningOil:
            case DecalE.Acid:
            case DecalE.BurningAcid:
            case DecalE.Fire:
            case DecalE.ElectricWater:
            case DecalE.Electricity:
            case DecalE.AcidCloud:
                {
                    return InfluenceTypeE.OnUpdate;
                }

            case DecalE.Tire:
            case DecalE.Oil:
            case DecalE.Water:
            case DecalE.FloorWreck:
                {
                    return InfluenceTypeE.OneTime;
                }

            default:
                {
                    return InfluenceTypeE.No;
                }
        }
    }

    /// <summary>
    /// Checks run in a fixed order, and later matches overwrite emmiterToApply. For BurningAcid the
    /// fire check first selects fireEmmiter and the acid-fire check then replaces it, so
    /// acidFireEmmiter is the one configured and played.
    /// </summary>
    public void UpdateEmmiters()
    {
        ParticleSystem emmiterToApply = null;

        if (_currElement != DecalE.Fire && 
            _currElement != DecalE.BurningOil &&
            _currElement != DecalE.BurningAcid)
            fireEmmiter.Stop();
        else
            emmiterToApply = fireEmmiter;

        if (_currElement != DecalE.BurningAcid)
            acidFireEmmiter.Stop();
        else
            emmiterToApply = acidFireEmmiter;


        if (_currElement != DecalE.AcidCloud)
            acidCloudEmmiter.Stop();
        else
            emmiterToApply = acidCloudEmmiter;


        if (_currElement != DecalE.ElectricWater)
            electroEmmiter.Stop();
        else
            emmiterToApply = electroEmmiter;

        // FloorWreck plays its emitter directly without shape setup and clears any earlier choice.
        if (_currElement != DecalE.FloorWreck)
            floorWreckEmmiter.Stop();
        else
        {
            emmiterToApply = null;
            floorWreckEmmiter.Play();
        }


        // Acid particles play only while the decal's life percentage is at or above FADE_PRC. The
        // bubbles emitter gets a flattened shape but is not started here.
        if (_currElement != DecalE.Acid || _groundDecal.GetCurrLifePrc() < _groundDecal.FADE_PRC)
            acidEmmiter.Stop();
        else
        {
            emmiterToApply = acidEmmiter;
            ApplyEmmiterParams(acidBublesEmmiter, new Vector3(ElementCollider.size.x * 0.9f, ElementCollider.size.y * 0.9f, 0));
        }


        if (emmiterToApply != null)
        {
            ApplyEmmiterParams(emmiterToApply, ElementCollider.size);
            emmiterToApply.Play();        
        }    
    }

    /// <summary>
    /// Shapes are laid flat by a 90 degree X rotation, except for free stamps, whose object already
    /// carries the bound collider's rotation from LinkGroundDecal.
    /// </summary>
    private void ApplyEmmiterParams(ParticleSystem emm, Vector3 size)
    {
        ParticleSystem.ShapeModule s = emm.shape;
        ParticleSystem.EmissionModule e = emm.emission;

        if(_groundDecal.IsFreeStamp)
            s.rotation = Vector3.zero;
        else
            s.rotation = new Vector3(90, 0, 0);

        if (_groundDecal.IsStamp || _groundDecal.IsPuddle)
        {
            s.shapeType = ParticleSystemShapeType.Cone;

            if(_groundDecal.IsPuddle)
            {
                s.radius = 1;
                s.scale = new Vector3(size.x * 0.5f, size.x, 1);
            }
            else
            {
                // Round stamps use a radius of a quarter of x + y. For example, size (1, 0.35)
                // gives radius 0.3375 and emission PARTICLES_DENSITY * 1.35.
                s.radius = (size.x + size.y) * 0.25f;
                s.scale = new Vector3(1, 1, 1);
            }

            e.rateOverTime = _decalsConfig.DecalsLifeData.PARTICLES_DENSITY * (size.x + size.y);
        }
        else
        {
            s.shapeType = ParticleSystemShapeType.Box;
            s.box = new Vector3(size.x, size.y, size.z);
            // Boxes emit in proportion to length measured in DefaulCollSize units; x = 1 with
            // DefaulCollSize 0.5 gives twice PARTICLES_DENSITY.
            e.rateOverTime = _decalsConfig.DecalsLifeData.PARTICLES_DENSITY * (size.x / _groundDecal.DefaulCollSize);
        }
    }
    
    void Update()
    {
        if (!gameObject.activeSelf)
            return;

        if (_groundDecal != null)
            DecalController.UpdatePuddleToSize(_groundDecal);

        if(_groundDecal != null)
            DecalController.UpdateCloudToSize(_groundDecal);

        // The object deactivates only once the element is No and, unless particles are skipped,
        // every listed emitter has no live particles, so running effects finish first.
        if (!SkipParticles)
        {
            int totalParticlesCount =
                electroEmmiter.particleCount +
                fireEmmiter.particleCount +
                floorWreckEmmiter.particleCount +
                acidEmmiter.particleCount +
                acidCloudEmmiter.particleCount +
                acidFireEmmiter.particleCount;

            if (totalParticlesCount <= 0 && _currElement == DecalE.No)
                gameObject.SetActive(false);

        }
        else if (_currElement == DecalE.No)
            gameObject.SetActive(false);

        if (_influenceType == InfluenceTypeE.OneTime)
        {
            if (!_changedByImpact)
            {
                TriggerInfluence();
                // OneTime fires once per assignment and then switches to No.
                _influenceType = InfluenceTypeE.No;
            }
        }
        else if (_influenceType == InfluenceTypeE.OnUpdate)
        {
            _triggerCount += Time.deltaTime;
            // The timer keeps counting while _isActive is false, so the first trigger after
            // SetActive(true) happens at once if the interval has already passed.
            if (_triggerCount >= DecalController.COLLIDER_TRIGGER_TIME && _isActive)
            {
                // Fading acid returns before resetting the timer, so it retries every frame, and
                // the cloud movement below is skipped for that frame.
                if (_currElement == DecalE.Acid && _groundDecal != null && _groundDecal.GetCurrLifePrc() < _groundDecal.FADE_PRC)
                {
                    return;
                }

                _triggerCount = 0;
                TriggerInfluence();
            }
        }


        if(_groundDecal != null && _groundDecal.IsCloud)
        {
            // Clouds drift toward the first location node by the normalized direction times
            // deltaTime, about one unit per second.
            LocationNode nodeZero = Location.current.nodes.GetAllNodes().FirstOrDefault();
            gameObject.transform.Translate(Vector3.Normalize(nodeZero.transform.position - gameObject.transform.position) * Time.deltaTime);
        }
    }

    /// <summary>
    /// OverlapBox takes half extents, hence size * 0.5; the box is centred on the object's position
    /// with its rotation, on a fixed layer mask.
    /// </summary>
    private void TriggerInfluence()
    {
        Collider[] hits = Physics.OverlapBox(transform.position, 
            ElementCollider.size * 0.5f,
            transform.rotation, 
            404262400);

        foreach (Collider coll in hits)
            ImpactObject(coll);

    }

    /// <summary>
    /// Damage is applied per trigger, not scaled by time; Water, Oil, Tire and No deal none.
    /// </summary>
    private void ImpactNpc(CharacterHealth character)
    {
        if (_currElement == DecalE.Fire ||
            _currElement == DecalE.BurningOil)
        {
            character.ReceiveDamage(0.02f, DamageType.FIRE);
        }
        else if (_currElement == DecalE.Electricity ||
            _currElement == DecalE.ElectricWater)
        {
            character.ReceiveDamage(200f, DamageType.ELECTRIC);
        }
        else if (_currElement == DecalE.Acid ||
            _currElement == DecalE.BurningAcid ||
            _currElement == DecalE.AcidCloud)
        {
            character.ReceiveDamage(0.001f, DamageType.ACID);
        }
        else if (_currElement == DecalE.FloorWreck)
        {
            character.ReceiveDamage(100f, DamageType.KNOCKOUT);
        }
    }

    private void ImpactObject(Collider coll)
    {
        // Skips itself and any decal already recorded; non-decal colliders have no record, so they
        // pass every time.
        if (gameObject.GetInstanceID() != coll.gameObject.GetInstanceID() &&
            !_impactedCollidersDict.ContainsKey(coll.gameObject.GetInstanceID()))
        {
            DecalFXObj decal = coll.transform.transform.gameObject.GetComponent<DecalFXObj>();
            if (decal != null)
            {
                _impactedCollidersDict.Add(coll.gameObject.GetInstanceID(), coll);
                // Two acid clouds ignore each other entirely, including damage, but the pair is
                // still recorded.
                if (decal._currElement == DecalE.AcidCloud &&
                    _currElement == DecalE.AcidCloud)
                {
                    return;
                }

                decal.ChangeElemByImpact(_currElement);
            }

            CharacterHealth ch = coll.gameObject.GetComponent<CharacterHealth>();
            if (ch != null)
                ImpactNpc(ch);


            if(_currElement == DecalE.Fire ||
                _currElement == DecalE.BurningOil ||
                _currElement == DecalE.FloorWreck)
            {
                // Fire-like and FloorWreck impacts alert characters within 5 around this decal.
                // Explodable takes precedence over Flamable. FloorWreck deals a flat 1000; the
                // others deal a rate scaled by deltaTime, e.g. 10 * 0.0167 ≈ 0.17 at 60 frames per
                // second.
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, 5);
                Explodable explComp = coll.gameObject.GetComponent<Explodable>();
                if (explComp != null)
                {
                    if(_currElement == DecalE.FloorWreck)
                        explComp.AddDamageSelf(1000f);
                    else
                        explComp.AddDamageSelf(10f * Time.deltaTime);
                }
                else
                {
                    Flamable flamComp = coll.gameObject.GetComponent<Flamable>();
                    if (flamComp != null)
                    {
                        if(_currElement == DecalE.FloorWreck)
                            flamComp.AddDamageSelf(1000f);
                        else
                            flamComp.AddDamageSelf(100f * Time.deltaTime);
                    }
                }
            }


            // Acid damage is added whether or not the object was handled above.
            if (_currElement == DecalE.Acid ||
                    _currElement == DecalE.BurningAcid)
            {
                Flamable flamComp = coll.gameObject.GetComponent<Flamable>();
                if (flamComp != null)
                {
                    flamComp.AddAcidDamageSelf(2f);
                }
            }
        }
    }
}
