/*
 * Turns this object's position into decals by raycasting down and passing the hit point to the
 * EnvDecalsController registered for the element. Line decals are built up one segment at a time.
 * BeginLineDecal, called each frame by Update in auto mode or by other scripts, records a start
 * point and then adds segments linked to the previous GroundDecal; StopLineDecal breaks the chain.
 * Puddles appear only after the drawer stays still for 0.1 seconds, and they either fill or react
 * with an existing puddle or create a new one. ChangeByImpact pushes an element onto every decal
 * object within a sphere. ConfigData comes from the inspector or is loaded by Init.
 */
using UnityEngine;

public class Drawer : MonoBehaviour
{
    private bool _hasStartPoint = false;
    [SerializeField]
    public DecalsConfig ConfigData;
    public bool AutoDrawMode;
    /// <summary>
    /// Used both as the line-decal width and as the thin Y size of stamps.
    /// </summary>
    public float MARK_WIDTH = 0.35f;
    public float STAMP_SIZE = 1f;

    public float MAX_PUDDLE_SIZE = 2;
    public float PUDDLE_FILL_AMMOUNT = 0.1f;
    public float PUDDLE_SPEED = 1f;

    public const int DEFAULT = 0;
    public const int DECALS = 28;
    public const int ONLY_DEFAULT_ENVIROMENT_STATIC_GROUND = 164865;
    public const int ONLY_DEFAULT_GROUND = 131073;
    public const int ONLY_DECALS = 268435456;

    /// <summary>
    /// Start of the current line segment on the ground; it is also the origin of the direction
    /// passed with stamps.
    /// </summary>
    private Vector3 prevDrawerPos;
    /// <summary>
    /// Drawer position from the previous AddPuddleDecal call, used for the stillness check.
    /// </summary>
    private Vector3 prevDrawerPuddlePos;

    private bool _startedTrace;

    private GroundDecal _prevLineDecal;

    private DecalFXObj.DecalE _elementAutoDraw = DecalFXObj.DecalE.Fire;

    private float _puddleDecalDelay;

    public void Start()
    {
        Init();
    }

    public void Init()
    {
        // Start calls this, and a caller that needs the drawer earlier can call it directly; a
        // config assigned in the inspector is kept.
        if (ConfigData == null)
        {
            ConfigData = Resources.Load<DecalsConfig>("DecalsConfig/DefaultDecalsConfig");
        }
    }

    public void AddPuddleDecal(DecalFXObj.DecalE element)
    {
        Vector3 dPos = gameObject.transform.position;
        // Movement under 0.01 between calls counts as standing still and accumulates time; any
        // larger move resets it. At 60 frames per second, about six still calls reach 0.1 seconds.
        if (Vector3.Distance(dPos, prevDrawerPuddlePos) < 0.01f)
        {
            _puddleDecalDelay += Time.deltaTime;
        }
        else
            _puddleDecalDelay = 0;

        // Stored before the early return, so each call compares against the previous one.
        prevDrawerPuddlePos = dPos;
        if (_puddleDecalDelay < 0.1f)
            return;


        EnvDecalsController drawer = EnvDecalsController.DecalsControllerDict[element];

        if (drawer == null || !drawer.GetInited())
            return;

        Ray ray = new Ray(gameObject.transform.position, Vector3.down);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, 100000, ONLY_DEFAULT_GROUND))
        {
            Vector3 InstancePosNorm = hitInfo.point;

            // Half extents of one make a 2 by 2 by 2 box around the ground hit.
            Collider[] hitColliders = Physics.OverlapBox(InstancePosNorm, Vector3.one, transform.rotation, ONLY_DECALS);
            bool neabyPuddleFound = true;

            foreach(Collider coll in hitColliders)
            {
                DecalFXObj f = coll.transform.GetComponent<DecalFXObj>();
                // Only the first overlapping puddle is handled: the same element fills it and
                // another element reacts with it; non-puddle decals are passed over.
                if(f._groundDecal != null && f._groundDecal.IsPuddle)
                {
                    if (f.GetcurrElement() == element)
                    {
                        f._groundDecal.AddToPuddleMod(PUDDLE_FILL_AMMOUNT);
                    }
                    else
                    {
                        f.ChangeElemByImpact(element);
                    }

                    neabyPuddleFound = false;
                    break;
                }
            }

            // Reached only when no overlapping puddle was found.
            if (neabyPuddleFound)
            {
                drawer.AddDecalPuddleStamp(InstancePosNorm,
                    hitInfo.normal,
                    InstancePosNorm - prevDrawerPuddlePos,
                    MAX_PUDDLE_SIZE,
                    PUDDLE_SPEED,
                    element,
                    ConfigData);
            }
        }
    }

    public void AddStampDecal(DecalFXObj.DecalE element)
    {
        EnvDecalsController drawer = EnvDecalsController.DecalsControllerDict[element];

        if (drawer == null || !drawer.GetInited())
            return;

        Ray ray = new Ray(gameObject.transform.position, Vector3.down);
        RaycastHit hitInfo;

        // Stamps use their own raycast and leave the line chain untouched.
        if (Physics.Raycast(ray, out hitInfo, 100000, ONLY_DEFAULT_ENVIROMENT_STATIC_GROUND))
        {
            Vector3 InstancePosNorm = hitInfo.point;

            drawer.AddDecalStamp(InstancePosNorm,
                hitInfo.normal,
                InstancePosNorm - prevDrawerPos,
                new Vector3(STAMP_SIZE, MARK_WIDTH, STAMP_SIZE),
                element,
                ConfigData);
        }
    }
    
    public void AddFreeStampDecal(DecalFXObj.DecalE element, BoxCollider boundsColl)
    {
        EnvDecalsController drawer = EnvDecalsController.DecalsControllerDict[element];

        if (drawer == null || !drawer.GetInited())
            return;

        // No raycast: the stamp is placed at the collider's position plus its local center offset,
        // facing up.
        drawer.AddDecalFreeStamp(boundsColl.transform.position + boundsColl.center,
            Vector3.up,
            boundsColl.transform.position - prevDrawerPos,
            boundsColl,
            element,
            ConfigData);
    }

    public void AddCloudDecal(DecalFXObj.DecalE element, BoxCollider boundsColl)
    {
        EnvDecalsController drawer = EnvDecalsController.DecalsControllerDict[element];

        if (drawer == null || !drawer.GetInited())
            return;
        
        // Clouds use a fixed 2 by 2 by 2 size, whatever the bounds collider's size.
        drawer.AddDecalCloudStamp(boundsColl.transform.position + boundsColl.center,
            Vector3.up,
            boundsColl.transform.position - prevDrawerPos,
            Vector3.one * 2,
            element,
            ConfigData);
    }

    /// <summary>
    /// The first call after StopLineDecal only records the start. Later calls add a segment, linked
    /// to the previous one, once the ground point is more than 0.01 from the start; moving 0.004
    /// per frame adds a segment every third frame.
    /// </summary>
    public void BeginLineDecal(DecalFXObj.DecalE element)
    {
        EnvDecalsController drawer = EnvDecalsController.DecalsControllerDict[element];

        if (drawer == null || !drawer.GetInited())
            return;

        Vector3 gPos = gameObject.transform.position;

        Ray ray = new Ray(gameObject.transform.position, Vector3.down);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, 100000, ONLY_DEFAULT_ENVIROMENT_STATIC_GROUND))
        {
            gPos = hitInfo.point;

            if (hitInfo.transform != null)
            {
                if (!_startedTrace)
                {
                    _startedTrace = true;
                    prevDrawerPos = gPos;
                }
                else
                {
                    if (Vector3.Distance(prevDrawerPos, gPos) > 0.01f)
                    {
                        GroundDecal lineDecal = drawer.AddDecalLine(gPos,
                            hitInfo.normal,
                            gPos - prevDrawerPos,
                            MARK_WIDTH,
                            _prevLineDecal,
                            element,
                            ConfigData);

                        // The start point advances only when the controller returns a decal, so a
                        // refused segment is retried from the same start.
                        if (lineDecal != null)
                        {
                            prevDrawerPos = gPos;
                            _prevLineDecal = lineDecal;
                        }
                    }
                }
            }
        }
    }

    public void SetAutoDrawMode(DecalFXObj.DecalE element, bool isActive)
    {
        AutoDrawMode = isActive;
        _elementAutoDraw = element;

        // Turning auto mode off ends the chain, so the next line starts fresh.
        if (!AutoDrawMode)
            StopLineDecal();
    }

    public void Update()
    {
        if (AutoDrawMode)
            BeginLineDecal(_elementAutoDraw);
    }

    public void StopLineDecal()
    {
        // Resets the start to the drawer's own position rather than a ground point; the next
        // BeginLineDecal replaces it.
        prevDrawerPos = gameObject.transform.position;
        _startedTrace = false;
        _prevLineDecal = null;
    }

    public void ChangeByImpact(DecalFXObj.DecalE element)
    {
        ChangeByImpact(element, STAMP_SIZE);
    }

    /// <summary>
    /// Each decal object in the sphere applies its own reaction rules; decals without a matching
    /// rule stay unchanged.
    /// </summary>
    public void ChangeByImpact(DecalFXObj.DecalE element, float radius)
    {
        Collider[] hits = Physics.OverlapSphere(transform.position,
            radius,
            ONLY_DECALS);

        foreach (Collider coll in hits)
        {
            DecalFXObj decal = coll.transform.transform.gameObject.GetComponent<DecalFXObj>();
            decal.ChangeElemByImpact(element);
        }
    }
}
