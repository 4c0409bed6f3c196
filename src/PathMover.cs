/*
 * Moves an object along A* paths from a Seeker component, one node at a time, in FixedUpdate. Init
 * must run first to cache the Seeker, the transform and the CharacterController. SetTarget picks
 * the target; while no request is pending, FixedUpdate asks RebuildPath to repath at a throttled
 * rate, takes and claims the Seeker's path, and steps toward each node, advancing when within 2
 * units. On the last node it runs OnPathCompleteAction, and ReleasePathData clears the path and
 * target, which stops repaths until a new target is set. CheckStuck requests a fresh path when
 * progress stalls.
 */
using UnityEngine;
using Pathfinding;
using System;

/// <summary>
/// Use CharacterController for moving instead transform translation.
/// </summary>
[RequireComponent(typeof(Seeker))]
[RequireComponent(typeof(CharacterController))]
public class PathMover : MonoBehaviour
{
    public ActorSpeedType CurrSpeedType = ActorSpeedType.No;

    public Transform Target;
    public float Speed = 3;
    /// <summary>
    /// Per-step speed actually applied; equals Speed except when slowing near the final node.
    /// </summary>
    public float _speedVar;
    float turningSpeed = 400;

    /// <summary>
    /// Within this distance of the last node, speed ramps down linearly unless NotSlow is set.
    /// </summary>
    public float SlowdownDistance = 50;

    public Seeker SeekerComp;

    protected Transform Tr;
    protected Path Path;
    protected CharacterController Controller;

    public Action OnPathCompleteAction = null;

    public bool NotSlow = false;

    bool _searchNewPath = true;

    int _currentNodeIndex = 0;
    int _maxNodeIndex = 0;
    float _startDistance = 0;

    bool _waitforPathCalculate = false;
    bool _chaseTarget = true;
    /// <summary>
    /// Fixed steps counted since the last chase repath, compared against _chaseRebuildFilter.
    /// </summary>
    int _chaseRebuildCount = 0;
    /// <summary>
    /// Number of steps to wait before the next repath, set by SetChaseRebuildFilter.
    /// </summary>
    float _chaseRebuildFilter = 0;

    /// <summary>
    /// Distance to the current node on the previous step, used with the counter below to detect
    /// stalls.
    /// </summary>
    float _distanceStuckCache = 0;
    int _distanceStuckCount = 0;
    
    public void Init()
    {
        SeekerComp = GetComponent<Seeker>();
        Tr = transform;
        Controller = GetComponent<CharacterController>();
    }

    void OnDisable()
    {
        ReleasePathData();
    }

    public void SetTarget(Transform target, bool chaseTarget)
    {
        Target = target;
        this._chaseTarget = chaseTarget;
        // When chasing, the path ends at the exact target position; otherwise both ends snap to
        // the closest point on a graph node.
        if (chaseTarget)
        {
            SeekerComp.startEndModifier.exactStartPoint = Pathfinding.StartEndModifier.Exactness.ClosestOnNode;
            SeekerComp.startEndModifier.exactEndPoint = Pathfinding.StartEndModifier.Exactness.Original;
        }
        else
        {
            SeekerComp.startEndModifier.exactStartPoint = Pathfinding.StartEndModifier.Exactness.ClosestOnNode;
            SeekerComp.startEndModifier.exactEndPoint = Pathfinding.StartEndModifier.Exactness.ClosestOnNode;
        }

        // Resetting both to 0 lets the next FixedUpdate repath at once, since 0 >= 0.
        _chaseRebuildCount = 0;
        _chaseRebuildFilter = 0;
    }

    void RebuildPath()
    {
        // Only chasing advances the counter, but the search still runs whenever the counter is at
        // or above the filter.
        if (_chaseTarget)
        {
            _chaseRebuildCount++;
        }

        if (_chaseRebuildCount >= _chaseRebuildFilter)
        {
            _chaseRebuildCount = 0;
            if (_searchNewPath && Target != null)
            {
                SetChaseRebuildFilter();
                SearchPath(Target);
                _waitforPathCalculate = true;
            }
        }
    }

    /// <summary>
    /// On the last node the wait is 5 steps. Otherwise it is the distance to the current node
    /// divided by _speedVar. Example: 6 units at speed 3 gives 2 steps. Does nothing without a
    /// path. If _speedVar is 0 and the distance is positive, the filter becomes infinite until
    /// SetTarget resets it.
    /// </summary>
    private void SetChaseRebuildFilter()
    {
        if (Path != null && Path.vectorPath != null && Path.vectorPath.Count > _currentNodeIndex)
        {
            if (_currentNodeIndex >= Path.vectorPath.Count - 1)
            {
                _chaseRebuildFilter = 5;
            }
            else
            {
                Vector3 vizierPoint = Path.vectorPath[_currentNodeIndex];
                // Vector2.Distance drops z, so distances are measured in the x-y plane.
                float currentNodeDistance = Vector2.Distance(transform.position, vizierPoint);
                _chaseRebuildCount = 0;
                _chaseRebuildFilter = currentNodeDistance / _speedVar;
            }
        }
    }

    public void SearchPath(Transform target)
    {
        if (target == null)
        {
            Debug.Log("Target is null");
            return;
        }

        SeekerComp.StartPath(new Vector3(transform.position.x, transform.position.y, transform.position.z), target.position);
        _waitforPathCalculate = true;
    }

    void FixedUpdate()
    {
        // Repaths are only considered while no path request is pending.
        if (!_waitforPathCalculate)
        {
            RebuildPath();
        }

        if (SeekerComp.GetCurrentPath() != null && _waitforPathCalculate)
        {
            Path = SeekerComp.GetCurrentPath();

            if (Path != null && Path.vectorPath.Count > 0)
            {
                _waitforPathCalculate = false;
                if (_chaseTarget)
                {
                    // While chasing, node 0 is the snapped start point, so movement begins at node
                    // 1.
                    _currentNodeIndex = 1;
                }
                else
                {
                    _currentNodeIndex = 0;
                }
                _maxNodeIndex = Path.vectorPath.Count;
                // Claimed so this component holds the path until ReleasePathData releases it.
                Path.Claim(this);
            }
            else if (Path != null && Path.IsDone())
            {
                _waitforPathCalculate = false;
            }
        }

        if (_maxNodeIndex == 0 || Path == null || Path.vectorPath == null || Path.vectorPath.Count <= 0)
        {
            return;
        }

        if (_currentNodeIndex < Path.vectorPath.Count)
        {
            Vector3 vizierPoint = Path.vectorPath[_currentNodeIndex];

            _speedVar = Speed;

            float currentNodeDistance = Vector2.Distance(transform.position, vizierPoint);

            CheckStuck(currentNodeDistance);

            // Applies only on the final node. Example: with Speed 3 and SlowdownDistance 50, a
            // node 25 units away gives a step of 1.5.
            if (currentNodeDistance < SlowdownDistance && _currentNodeIndex == _maxNodeIndex - 1 && !NotSlow)
            {
                _speedVar = Speed * (currentNodeDistance / SlowdownDistance);
            }

            RotateTowards(vizierPoint);

            // Within 2 units the node counts as reached and there is no movement this step;
            // resetting the chase counter delays the next repath.
            if (currentNodeDistance <= 2)
            {
                _currentNodeIndex++;
                _chaseRebuildCount = 0;
                if (_currentNodeIndex >= _maxNodeIndex)
                {
                    FinishPath();
                }
            }
            else
            {                
                RotateTowards(vizierPoint);
                TranslateObject();
            }
        }
    }

    /// <summary>
    /// Counts consecutive steps in which the distance to the current node changed by less than
    /// Speed. After more than 100 such steps with no request pending, it starts a fresh path to
    /// Target, which must be set at that point.
    /// </summary>
    private void CheckStuck(float distance)
    {
        if (Mathf.Abs(_distanceStuckCache - distance) < Speed)
        {
            _distanceStuckCount++;
        }
        else
        {
            _distanceStuckCount = 0;
        }

        _distanceStuckCache = distance;

        if (_distanceStuckCount > 100 && !_waitforPathCalculate)
        {
            Vector3 target = Target.position;
            SeekerComp.StartPath(new Vector3(transform.position.x, transform.position.y, transform.position.z), target);
            _waitforPathCalculate = true;
            _distanceStuckCount = 0;
        }
    }

    /// <summary>
    /// The callback is cleared after it runs, so it fires once per assignment.
    /// </summary>
    private void FinishPath()
    {
        if (OnPathCompleteAction != null)
        {
            OnPathCompleteAction();
        }
        OnPathCompleteAction = null;
        ReleasePathData();
    }

    /// <summary>
    /// Also called from OnDisable. Clearing Target and the indices stops movement and repaths until
    /// SetTarget supplies a new target.
    /// </summary>
    public void ReleasePathData()
    {
        SeekerComp.ReleaseClaimedPath();
        if (Path != null)
        {
            Path.Error();
        }

        Path = null;
        _waitforPathCalculate = false;
        _maxNodeIndex = 0;
        _currentNodeIndex = 0;
        Target = null;
        _searchNewPath = true;
    }

    /// <summary>
    /// Moves along local right by _speedVar each fixed step, without scaling by time. Uses the
    /// CharacterController when present so collisions apply; otherwise it translates the transform.
    /// </summary>
    void TranslateObject()
    {
        if(Speed <= 0)
        {
            return;
        }

        if (Controller != null)
        {
            Controller.Move(gameObject.transform.right * _speedVar);
        }
        else
        {
            transform.Translate(new Vector3(_speedVar, 0, 0), Space.Self);
        }
    }

    public void RotateTowards(Vector3 dir)
    {
    }

    /// <summary>
    /// True if any component of the quaternion is NaN.
    /// </summary>
    bool IsNaN(Quaternion q)
    {
        return float.IsNaN(q.x) || float.IsNaN(q.y) || float.IsNaN(q.z) || float.IsNaN(q.w);
    }
}
