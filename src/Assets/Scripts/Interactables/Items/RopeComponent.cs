/*
 * Draws and watches over a rope between two anchor transforms, and calls onBreakRope when the rope
 * should snap. InitRope sets the anchors and the init state. EnableRope records the starting
 * length, switches to connected and starts a raycast check every 0.05 seconds. Each Update redraws
 * the line when the length changes by more than 0.05, and breaks the rope past maxRopeLength. Once
 * connected, stretching beyond breakDistance or a blocked raycast also breaks it. Breaking calls
 * the delegate and then Reset, which returns the rope to disabled.
 */
using UnityEngine;
using Interactables;
using System.Collections;
using Interactables.Items.Base;
using Interactables.Base.Misc;
using Interactables.Base.Interactions;
using Assets.Scripts.Misc.GI;


public class RopeComponent : MonoBehaviour
{
    private enum RopeStateE { disabled, init, connected };

    private BoxCollider boxCollider;
    private LineRenderer lineRenderer;
    private Transform masterAnchorPoint;
    private Transform slaveAnchorPoint;
    /// <summary>
    /// Length at the last redraw; Update skips the redraw when the length changed by 0.05 or less
    /// since then.
    /// </summary>
    private float prevDistance;
    /// <summary>
    /// Length captured by EnableRope; both the stretch check and the raycast distance use it.
    /// </summary>
    private float initialDistance;
    private bool isBroken;
    /// <summary>
    /// Static, so changing either limit affects every rope at once.
    /// </summary>
    public static float maxRopeLength = 18f;
    public static float breakDistance = 1.5f;
    public OnBreakRope onBreakRope;
    public delegate void OnBreakRope();
    

    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Defaults to disabled, the first enum member, so Update does nothing until InitRope is
    /// called.
    /// </summary>
    private RopeStateE ropeState;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        boxCollider = GetComponentInChildren<BoxCollider>();
    }

    public void InitRope(GameObject startPos, GameObject endPos)
    {
        masterAnchorPoint = startPos.transform;
        slaveAnchorPoint = endPos.transform;
        ropeState = RopeStateE.init;
    }

    public void EnableRope()
    {
        ropeState = RopeStateE.connected;
        initialDistance = Vector3.Distance(masterAnchorPoint.position, slaveAnchorPoint.position);
        StartCoroutine(CheckVisibility());
    }

    void Update()
    {
        // Hidden at the start of each frame and shown again only when the rope is not disabled.
        lineRenderer.enabled = false;

        if(ropeState == RopeStateE.disabled)
        {
            return;
        }
        lineRenderer.enabled = true;

        masterAnchorPoint.transform.LookAt(slaveAnchorPoint);

        var currentDistance = Vector3.Distance(masterAnchorPoint.position, slaveAnchorPoint.position);

        // Example: with prevDistance 0, a 6 unit rope passes the 0.05 threshold and is drawn on
        // the first frame; DrawLine then sets prevDistance to 6.
        if (Mathf.Abs(currentDistance - prevDistance) > 0.05)
        {
            DrawLine();
            CreateCollider();
        }

        if (!isBroken && currentDistance > maxRopeLength)
        {
            Debug.Log("Max length reached " + currentDistance);
            InvokeBreakRope();
        }

        // In the init state only the absolute length limit applies.
        if(ropeState == RopeStateE.init)
        {
            return;
        }

        // Example: with initialDistance 10 and breakDistance 1.5, a length of 11.6 breaks the rope
        // but 11.4 does not.
        if(!isBroken && (currentDistance - initialDistance) > breakDistance)
        {
            Debug.Log("break distance reached");
            InvokeBreakRope();
            return;
        }
    }

    public void Reset()
    {
        StopAllCoroutines();
        ropeState = RopeStateE.disabled;
        lineRenderer.positionCount = 0;
        boxCollider.size = Vector3.zero;
        isBroken = false;

    }

    public IEnumerator CheckVisibility()
    {
        // The loop ends once the state becomes disabled; Reset also stops this coroutine directly.
        while(ropeState!=RopeStateE.disabled)
        {
            yield return new WaitForSeconds(0.05f);
            if (RayCastAndCheckVisibility())
            {
                InvokeBreakRope();
            }
        }
    }

    private bool RayCastAndCheckVisibility()
    {
        int layerMask = 8948224;

        // The ray runs along the master anchor's forward axis, which Update points at the slave
        // anchor. Its length is the initial rope length, not the current one.
        bool isHitted = Physics.Raycast(masterAnchorPoint.transform.position, masterAnchorPoint.transform.forward, out this.hit, initialDistance, layerMask);
        if (isHitted)
        {
            Debug.Log("hit " + this.hit.collider.gameObject.name + " " + masterAnchorPoint.transform.position + " " + initialDistance + " hitpoint" + hit.point + " slave point" + slaveAnchorPoint.position);

            // A hit on either anchor's parent object is treated as no hit, so the objects the rope
            // is attached to do not break it.
            if(masterAnchorPoint.parent!=null && masterAnchorPoint.parent.gameObject == hit.transform.gameObject ||
               slaveAnchorPoint.parent != null && slaveAnchorPoint.parent.gameObject == hit.transform.gameObject)
            {
                isHitted = false;
                Debug.Log("override colision information. meet owner");
            }
        }

        Debug.DrawRay(masterAnchorPoint.transform.position, masterAnchorPoint.transform.forward, Color.cyan, 2f);
        return isHitted;
    }

    void InvokeBreakRope()
    {
        // Without a subscriber nothing happens: the rope is neither marked broken nor reset, so
        // the same checks fire again on later frames.
        if (this.onBreakRope != null)
        {
            isBroken = true;
            onBreakRope();
            Reset();
        }
    }

    void DrawLine()
    {
        lineRenderer.positionCount = 2;

        lineRenderer.SetPosition(0, masterAnchorPoint.transform.position);
        lineRenderer.SetPosition(1, slaveAnchorPoint.position);
        prevDistance = Vector3.Distance(masterAnchorPoint.position, slaveAnchorPoint.position);
    }

    void CreateCollider()
    {
    }
}
