/*
 * Draws an aiming arc from AimContainer to a point on a surface and reports whether anything
 * blocks the path. ShowContainer shows or hides the aimer and, on show, resets the cached aim
 * offset to 4 units on the side the owner faces. Each UpdatePosition call adds the caller's offset
 * to that vector and finds a target surface, first by a downward ray and then by a camera-aligned
 * one. It then passes the result to CalculateShape, which places the ObjList segments on a
 * sine-bulged line, shrinks the tail segments and sweeps casts between them. The result is cached
 * for GetLastAimData until the aimer is hidden.
 */
using System.Collections.Generic;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using Interactables.Items.Base;
using UnityEngine;

namespace Assets.Scripts.Characters.PlayerCharacter.Aimer
{
    public class PlayerCharacterAimArrow : MonoBehaviour
    {
        public PlayerCharacterBase PlayerOwner;
        public GameObject AimContainer, AimTarget, AimSuccess, DebugSphere;
        public int OwnerId;

        public List<GameObject> ObjList=new List<GameObject>();
        private bool _isShowing;

        /// <summary>
        /// Created in Start, so a null config only falls back to these defaults once Start has run.
        /// </summary>
        private AimArrowConfig defaultAimArrowConfig;

        public LayerMask LayersCast,LayersCastIntersect;
        public Material AimMat;
        
        /// <summary>
        /// Height of the arc's bulge at full distance; config updates do not change it.
        /// </summary>
        public float SinMag = 1f;
        /// <summary>
        /// Percentage of the chain, counted from the start, past which segments shrink linearly
        /// toward zero size.
        /// </summary>
        public float PercentToDecreaseScale=75f;
        public float ArrowSize=1f;
        public float DistanceToStartSin=5f;
        public float DistanceClamp = 100f;

        private Vector3 _toPoint = Vector3.one;
        /// <summary>
        /// Offset from AimContainer to the aim point; UpdatePosition adds to it on each call and
        /// ShowContainer resets it.
        /// </summary>
        private Vector3 _aimVecCached = Vector3.zero;

        private PlayerCharacterAimData _aimData;

        private void Start()
        {
            defaultAimArrowConfig = new AimArrowConfig();
            UpdateAimArrowConfig(defaultAimArrowConfig);
        }

        /// <summary>
        /// A null config restores the defaults built in Start.
        /// </summary>
        public void UpdateAimArrowConfig(AimArrowConfig config)
        {
            if (config == null)
            {
                UpdateAimArrowConfigInternal(defaultAimArrowConfig);
                return;
            }

            UpdateAimArrowConfigInternal(config);
        }

        private void UpdateAimArrowConfigInternal(AimArrowConfig config)
        {
            PercentToDecreaseScale = config.PercentToDecreaseScale;
            ArrowSize = config.ArrowSize;
            DistanceToStartSin = config.DistanceToStartSin;
            DistanceClamp = config.DistanceClamp;
        }

        /// <summary>
        /// Acts only when the visibility actually changes, so repeated calls with the same value
        /// keep the current aim. Movement direction 1 puts the start point 4 units to the right;
        /// any other value puts it 4 units to the left.
        /// </summary>
        public void ShowContainer(bool isShow)
        {
            if (_isShowing != isShow)
            {
                _isShowing = isShow;

                AimContainer.gameObject.SetActive(isShow);
                if (!isShow)
                {
                    _aimData = null;
                }

                if (_isShowing)
                {
                    if (PlayerOwner.movement.direction == 1)
                    {
                        _aimVecCached = Vector3.right * 4;
                    }
                    else
                    {
                        _aimVecCached = Vector3.left * 4;
                    }
                }
            }
        }

        /// <summary>
        /// With recievedAsFinal set, the offset is ignored and the cached aim vector is reused as
        /// it is.
        /// </summary>
        public PlayerCharacterAimData UpdatePosition(Vector3 offsetVec,Item aimItem,bool recievedAsFinal=false)
        {
            if (!recievedAsFinal)
            {
                _aimVecCached += offsetVec;
                // Example: cached (4,0,0) plus offset (1,0,2) gives (5,0,2), about 5.39 long,
                // which stays under the default clamp of 100.
                _aimVecCached = Vector3.ClampMagnitude(_aimVecCached, DistanceClamp);
            }

            RaycastHit hit;
            bool hitNothing = false;
            // The ray starts 10 units above the container, shifted by the aim vector, and points
            // straight down, so it finds the top surface under the aim point on LayersCast.
            var ray = new Ray(new Vector3(AimContainer.transform.position.x, AimContainer.transform.position.y + 10, AimContainer.transform.position.z) + _aimVecCached, Vector3.down);
            if (Physics.Raycast(ray, out hit,float.PositiveInfinity,LayersCast))
            {
                _toPoint = hit.point;
                AimTarget.transform.position = _toPoint;
                AimTarget.transform.rotation = Quaternion.LookRotation(hit.normal);
                // After LookRotation the local z axis is the surface normal, so this lifts the
                // marker 0.1 off the surface.
                AimTarget.transform.Translate(0, 0,0.1f);
            }

            // A missing transform on the hit means the downward ray found nothing. In that case a
            // ray starts 14 units from the aim point toward the camera ray's origin and is cast
            // back through the point, hitting what lies behind it as seen from the camera.
            if (hit.transform == null)
            {
                var point = AimContainer.transform.position + _aimVecCached;
                var camPoint = Camera.main.WorldToScreenPoint(point);
                var camPoint1 = Camera.main.ScreenPointToRay(camPoint);
                var farPoint = Vector3.MoveTowards(point, camPoint1.origin, 14);

                var tempRay = new Ray(farPoint,point-farPoint);

                if (Physics.Raycast(tempRay, out hit, float.PositiveInfinity, LayersCast))
                {
                    _toPoint = hit.point;
                    AimTarget.transform.position = _toPoint;
                    AimTarget.transform.rotation = Quaternion.LookRotation(hit.normal);
                    AimTarget.transform.Translate(0, 0,0.1f);
                }
                else
                {
                    hitNothing = true;
                }
            }

            // When both casts miss, the marker is moved by the raw offset in its own local axes
            // (x, then -z), and its new position becomes the target, so the aim keeps moving over
            // empty space.
            if (hitNothing)
            {
                AimTarget.transform.Translate(offsetVec.x,-offsetVec.z,0);
                _toPoint = AimTarget.transform.position;
            }

            var data=CalculateShape(AimContainer.transform.position, _toPoint, aimItem);
            // When the arc is blocked, the success marker is placed at the obstacle hit with a
            // fixed 45 degree x tilt instead of the surface normal.
            if (!data.HasReachedTarget)
            {
                AimSuccess.transform.position = data.ObstacleHit.point;
                AimSuccess.transform.eulerAngles = new Vector3(45,0,0);
                AimSuccess.transform.Translate(0, 0, 0.1f);
            }
            else
            {
                AimSuccess.transform.position = AimTarget.transform.position;
                AimSuccess.transform.rotation = AimTarget.transform.rotation;
            }

            AimMat.SetVector("_OriginPosition", transform.position);
            var mag = Vector3.Distance(transform.position, AimSuccess.transform.position);
            // This works as a lower bound only: a distance of 1.5 becomes 2.8, and 6 stays 6.
            mag = Mathf.Clamp(mag, 2.8f, mag);
            AimMat.SetFloat("_TargetDistance", mag);

            // The same object is cached and returned, so changes made by the caller also appear
            // through GetLastAimData.
            _aimData = data;
            _aimData.OwnerId = OwnerId;
            return data;
        }

        /// <summary>
        /// Null before the first UpdatePosition and after the aimer is hidden.
        /// </summary>
        public PlayerCharacterAimData GetLastAimData()
        {
            return _aimData;
        }

        public PlayerCharacterAimData CalculateShape(Vector3 fromPoint,Vector3 toPoint,Item aimItem)
        {
            var returnData = new PlayerCharacterAimData();
            returnData.HasReachedTarget = true;

            var actualDistance = Vector3.Distance(fromPoint, toPoint);
            // Segment i sits i * eachMag along the line, so segment 0 is at fromPoint and the last
            // one is (n-1)/n of the way. With an empty ObjList the loops do not run and the result
            // has no vectors and HasReachedTarget true.
            var eachMag = actualDistance / ObjList.Count;
            var percentMag = 100.0f/ObjList.Count;
            var perc = (100 - PercentToDecreaseScale);
            // Shrink rate per percent past the threshold: with 75, perc becomes 100 / 25 = 4.
            perc = (100.0f / perc)*1.0f;
            var newSinMag = SinMag;
            if (actualDistance < DistanceToStartSin)
            {
                // Near targets get a flatter arc: distance 2.5 with DistanceToStartSin 5 and
                // SinMag 1 gives a bulge of 0.5.
                newSinMag = SinMag * (actualDistance / DistanceToStartSin);
            }

            for (int index = 0; index < ObjList.Count; index++)
            {
                Vector3 newPos = Vector3.MoveTowards(fromPoint, toPoint, index * eachMag);
                // The angle runs from 0 toward pi, so the sine lift is 0 at the first segment and
                // peaks mid-chain.
                var angle = (float) index / (float) ObjList.Count * Mathf.PI;
                newPos.Set(newPos.x, newPos.y + Mathf.Sin(angle) * newSinMag, newPos.z);
                ObjList[index].transform.position = newPos;

                ObjList[index].transform.localScale = new Vector3(ArrowSize, ArrowSize, ArrowSize);
                // Example with 10 segments and 75: percentMag is 10, so index 8 (80) gets scale
                // (100 - 5*4) * 0.01 = 0.8 and index 9 (90) gets 0.4.
                if (percentMag * index >= PercentToDecreaseScale)
                {
                    var percent = (percentMag * index) - PercentToDecreaseScale;
                    percent = (100 - percent * perc) * 0.01f;
                    ObjList[index].transform.localScale = ObjList[index].transform.localScale * percent;
                }

                returnData.AimVectorsList.Add(ObjList[index].transform.position);
            }

            // A second pass is needed because each segment is turned toward the next one, which
            // must already be placed.
            for (int index = 0; index < ObjList.Count; index++)
            {
                if (index < ObjList.Count - 1)
                {
                    ObjList[index].transform.LookAt(ObjList[index + 1].transform);

                    // Once blocked, no further casts run, so ObstacleHit keeps the first obstacle
                    // along the chain.
                    if (returnData.HasReachedTarget)
                    {
                        var boxSize = new Vector3(0.2f, 0.2f, 0.2f);
                        // By default a 0.2 box is swept; if the item reports a collider, half that
                        // collider's size is used instead. aimItem is dereferenced here, so it
                        // must not be null when ObjList has at least two segments.
                        if (aimItem.GetCollider() != null)
                        {
                            boxSize = aimItem.GetCollider().size * 0.5f;
                        }

                        var ray = new Ray(ObjList[index].transform.position, ObjList[index].transform.forward);
                        // Box casts cover every gap except the one into the last segment, which
                        // uses a 0.1 sphere cast; the last segment itself casts nothing. The box
                        // is oriented by this object's rotation, not the segment's.
                        if (index < ObjList.Count - 2)
                        {
                            if (Physics.BoxCast(ObjList[index].transform.position, boxSize,
                                ObjList[index].transform.forward, out RaycastHit hit, transform.rotation,
                                Vector3.Distance(ObjList[index].transform.position, ObjList[index + 1].transform.position),
                                LayersCastIntersect))
                            {
                                var actor=hit.transform.GetComponent<Actor>();
                                bool hitActorDeadOrUnconcious = false;
                                // Dead or unconscious actors do not block the arc; casting goes on
                                // from the next segment.
                                if (actor != null)
                                {
                                    if (actor.health.IsDead() || actor.health.IsUnconcious())
                                    {
                                        hitActorDeadOrUnconcious = true;
                                    }
                                }

                                if (!hitActorDeadOrUnconcious)
                                {
                                    returnData.ObstacleHit = hit;
                                    returnData.HasReachedTarget = false;
                                }
                            }
                        }
                        else if (Physics.SphereCast(ray,0.1f, out RaycastHit hit,
                            Vector3.Distance(ObjList[index].transform.position, ObjList[index + 1].transform.position),
                            LayersCastIntersect))
                        {
                            var actor=hit.transform.GetComponent<Actor>();
                            bool hitActorDeadOrUnconcious = false;
                            if (actor != null)
                            {
                                if (actor.health.IsDead() || actor.health.IsUnconcious())
                                {
                                    hitActorDeadOrUnconcious = true;
                                }
                            }

                            if (!hitActorDeadOrUnconcious)
                            {
                                returnData.ObstacleHit = hit;
                                returnData.HasReachedTarget = false;
                            }
                        }
                    }
                }
                else
                {
                    // The final segment points at the target itself, since there is no next
                    // segment.
                    ObjList[index].transform.LookAt(toPoint);
                }
            }

            returnData.OwnerId = OwnerId;
            return returnData;
        }
    }

    /// <summary>
    /// AimVectorsList holds segment positions in chain order; ObstacleHit only has meaning when
    /// HasReachedTarget is false.
    /// </summary>
    public class PlayerCharacterAimData
    {
        public List<Vector3> AimVectorsList=new List<Vector3>();
        public bool HasReachedTarget;
        public RaycastHit ObstacleHit;
        public int OwnerId;
    }
}
