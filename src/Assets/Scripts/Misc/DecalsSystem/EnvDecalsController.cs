/*
 * Each controller registers itself in a static dictionary for the elements it handles, so code
 * holding only an element can find the right controller. The AddDecal methods each build a
 * GroundDecal of one kind and pass it, with a pooled effect object, to AddDecal, which indexes the
 * decal by id. Update ages the decals every frame; when a decal's life reaches zero it is dropped
 * and its effect is reset to no element. UpdateTriangleSet hands a decal to another controller
 * when its element changes, and OnDestroy removes this controller's registrations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Environment decals (oil, fire, acid, water, tire marks, ...): keeps its ground decals in a dictionary by id, ages them
// by their life (they fade at the end) and gives each one a DecalFXObj that applies its element to what stands on it.
public class EnvDecalsController : MonoBehaviour
{
    /// <summary>
    /// The indexer returns null for an absent element or a destroyed controller instead of
    /// throwing.
    /// </summary>
    public class ControllersDict : Dictionary<DecalFXObj.DecalE, EnvDecalsController>
    {
        public new EnvDecalsController this[DecalFXObj.DecalE element]
        {
            get
            {
                EnvDecalsController controller;
                return TryGetValue(element, out controller) && controller != null ? controller : null;
            }
            set { base[element] = value; }
        }
    }

    /// <summary>
    /// Static, so it is shared by every controller and outlives any single one of them.
    /// </summary>
    public static readonly ControllersDict DecalsControllerDict = new ControllersDict();

    public float COLLIDER_TRIGGER_TIME = 0.5f;
    /// <summary>
    /// Growth speed, in size units per second, given to every cloud.
    /// </summary>
    public float CLOUD_SPEED = 0.5f;

    /// <summary>
    /// Left empty, the controller claims every element.
    /// </summary>
    public DecalFXObj.DecalE[] elements = new DecalFXObj.DecalE[0];
    public DecalFXObj fxPrefab;
    public ReactionsConfig reactionsConfig;

    private readonly Dictionary<int, GroundDecal> decals = new Dictionary<int, GroundDecal>();
    private readonly List<DecalFXObj> fxPool = new List<DecalFXObj>();
    private Dictionary<DecalFXObj.DecalE, List<DecalReactionData>> reactions;
    private bool inited;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Init is public and is also called from Awake. The flag makes any repeat call do nothing.
        if (inited) return;

        // Without a config the reactions dictionary is empty rather than null, so every effect
        // object receives a dictionary.
        reactions = reactionsConfig != null ? reactionsConfig.DecalsReactionDict() : new Dictionary<DecalFXObj.DecalE, List<DecalReactionData>>();
        var handled = elements.Length > 0 ? elements : (DecalFXObj.DecalE[])System.Enum.GetValues(typeof(DecalFXObj.DecalE));
        foreach (var element in handled)
        {
            // No is never mapped to a controller, so a lookup for No returns null.
            if (element != DecalFXObj.DecalE.No)
            {
                // This overwrites any earlier registration, so for a shared element the last
                // controller to initialise wins.
                DecalsControllerDict[element] = this;
            }
        }
        inited = true;
    }

    public bool GetInited()
    {
        return inited;
    }

    public GroundDecal AddDecalLine(Vector3 pos, Vector3 normal, Vector3 direction, float width, GroundDecal prevDecal, DecalFXObj.DecalE element, DecalsConfig config)
    {
        // Segments shorter than half the width are dropped and null is returned. For example,
        // width 1 needs a direction of length at least 0.5.
        if (direction.magnitude < width * 0.5f) return null;

        var decal = new GroundDecal(GroundDecal.KindE.Line, element, pos, normal, direction);
        decal.BordersDistance = direction.magnitude;
        decal.DefaulCollSize = width;
        // The effect is placed half a direction back from pos. For example, pos (2,0,0) with
        // direction (2,0,0) puts it at (1,0,0).
        return AddDecal(decal, pos - direction * 0.5f, config);
    }

    public GroundDecal AddDecalStamp(Vector3 pos, Vector3 normal, Vector3 direction, Vector3 size, DecalFXObj.DecalE element, DecalsConfig config)
    {
        var decal = new GroundDecal(GroundDecal.KindE.Stamp, element, pos, normal, direction);
        decal.StampSize = size;
        decal.DefaulCollSize = size.y;
        decal.BordersDistance = size.x;
        // The decal sits one unit ahead of pos along its normalised direction, while its effect
        // stays at pos.
        decal.Pos = pos + decal.Direction;
        return AddDecal(decal, pos, config);
    }

    public GroundDecal AddDecalPuddleStamp(Vector3 pos, Vector3 normal, Vector3 direction, float maxSize, float speed, DecalFXObj.DecalE element, DecalsConfig config)
    {
        var decal = new GroundDecal(GroundDecal.KindE.Puddle, element, pos, normal, direction);
        decal.MaxSize = maxSize;
        decal.GrowSpeed = speed;
        decal.DefaulCollSize = 0.35f;
        // A puddle starts no more than 0.1 across and then grows through Grow toward MaxSize.
        // UpdateSquare gives it corners before its first frame.
        decal.BordersDistance = Mathf.Min(0.1f, maxSize);
        decal.UpdateSquare();
        return AddDecal(decal, pos, config);
    }

    public GroundDecal AddDecalFreeStamp(Vector3 pos, Vector3 normal, Vector3 direction, BoxCollider bounds, DecalFXObj.DecalE element, DecalsConfig config)
    {
        var decal = new GroundDecal(GroundDecal.KindE.FreeStamp, element, pos, normal, direction);
        decal.BoundFreeStamp = bounds;
        decal.StampSize = bounds.size;
        decal.DefaulCollSize = bounds.size.y;
        decal.BordersDistance = bounds.size.z;
        return AddDecal(decal, pos, config);
    }

    public GroundDecal AddDecalCloudStamp(Vector3 pos, Vector3 normal, Vector3 direction, Vector3 size, DecalFXObj.DecalE element, DecalsConfig config)
    {
        var decal = new GroundDecal(GroundDecal.KindE.Cloud, element, pos, normal, direction);
        decal.StampSize = size;
        // A cloud grows toward the length of its size vector, starting from half its width.
        decal.MaxSize = size.magnitude;
        decal.GrowSpeed = CLOUD_SPEED;
        decal.DefaulCollSize = size.y;
        decal.BordersDistance = size.x * 0.5f;
        decal.Pos = pos + decal.Direction;
        return AddDecal(decal, pos, config);
    }

    /// <summary>
    /// The effect gets its controller, reactions and config and is activated before Apply gives it
    /// the decal. The decal is indexed by its id, which no other decal shares.
    /// </summary>
    private GroundDecal AddDecal(GroundDecal decal, Vector3 fxPosition, DecalsConfig config)
    {
        DecalFXObj fx = TakeFx();
        fx.transform.position = fxPosition;
        fx.DecalController = this;
        fx.DecalsReactionDict = reactions;
        fx.SetDecalsConfig(config);
        fx.gameObject.SetActive(true);
        fx.SetActive(true);
        decal.FxObj = fx;
        decals[decal.Id] = decal;
        fx.Apply(decal, decal.Element);
        return decal;
    }

    private DecalFXObj TakeFx()
    {
        // Reuses the first pooled effect whose GameObject is inactive, skipping destroyed entries.
        var fx = fxPool.FirstOrDefault(f => f != null && !f.gameObject.activeSelf);
        if (fx != null) return fx;

        if (fxPrefab != null)
        {
            fx = Instantiate(fxPrefab, transform);
        }
        else
        {
            // With no prefab, a bare effect object is built and marked to skip particles.
            var go = new GameObject("DecalFX");
            go.transform.SetParent(transform, false);
            fx = go.AddComponent<DecalFXObj>();
            fx.SkipParticles = true;
        }
        // Every new effect ends up with a trigger BoxCollider on the decals layer, whether it came
        // from the prefab or was built here.
        if (fx.ElementCollider == null)
        {
            fx.ElementCollider = fx.gameObject.AddComponent<BoxCollider>();
        }
        fx.ElementCollider.isTrigger = true;
        fx.gameObject.layer = Drawer.DECALS;
        fxPool.Add(fx);
        return fx;
    }

    // The decal's element changed: it is drawn and aged by the controller of its new element.
    public void UpdateTriangleSet(GroundDecal decal)
    {
        var owner = DecalsControllerDict[decal.Element];
        // Nothing moves if no other controller owns the new element, or if this controller does
        // not hold the decal.
        if (owner == null || owner == this || !decals.Remove(decal.Id)) return;

        owner.decals[decal.Id] = decal;
        if (decal.FxObj != null)
        {
            // The effect follows its decal to the new owner, which will age it and release it.
            decal.FxObj.DecalController = owner;
        }
    }

    public void UpdatePuddleToSize(GroundDecal decal)
    {
        if (decal.IsPuddle && decal.Grow(Time.deltaTime) && decal.FxObj != null)
        {
            decal.FxObj.UpdateColliderSize();
        }
    }

    public void UpdateCloudToSize(GroundDecal decal)
    {
        if (decal.IsCloud && decal.Grow(Time.deltaTime) && decal.FxObj != null)
        {
            decal.FxObj.UpdateColliderSize();
        }
    }

    void Update()
    {
        if (decals.Count == 0) return;

        // The loop walks a copy, so removing finished decals inside it does not break the
        // enumeration.
        foreach (var decal in decals.Values.ToList())
        {
            decal.Age(Time.deltaTime);
            if (decal.GetLife() > 0f) continue;

            decals.Remove(decal.Id);
            // An effect already set to No is left as it is.
            if (decal.FxObj != null && decal.FxObj.GetcurrElement() != DecalFXObj.DecalE.No)
            {
                decal.FxObj.SetActive(false);
                decal.FxObj.AssignElem(DecalFXObj.DecalE.No, false);
            }
        }
    }

    void OnDestroy()
    {
        // The keys are copied because entries are removed during the loop. Entries registered by
        // other controllers are kept.
        foreach (var element in DecalsControllerDict.Keys.ToList())
        {
            if (DecalsControllerDict[element] == this)
            {
                DecalsControllerDict.Remove(element);
            }
        }
    }
}
