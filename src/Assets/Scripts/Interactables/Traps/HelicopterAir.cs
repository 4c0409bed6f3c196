/*
 * Flies a helicopter between waypoints taken from the episode's helicopter queue while its
 * searchlight sweeps idle nodes, and chases any uncloaked player the beam lands on who is not
 * tagged BUSTED. Each frame Update runs three steps in order: Patrol chooses a target, Follow
 * moves and turns the body and sets the _moveOnSpot, turn and _moveHorPosition flags, and
 * LiftProcess and TiltProcess turn those flags into bobbing and banking. A player kept in the beam
 * for _timeToFind seconds is tagged as a suspect and reported to the police. After ReceiveDamage,
 * the helicopter falls once it is hovering at a waypoint, and it is removed when it reaches the
 * ground.
 */
using static Assets.Scripts.Audio.AudioBank;
using Assets.Scripts.LevelChallenges;
using FMOD.Studio;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Interactables.Traps
{
    class HelicopterAir : MonoBehaviour
    {
        public HelicopterBlades blades;
        public GameObject light;
        /// <summary>
        /// Child transforms of DefaultMove that the idle beam sweeps between; needs at least two
        /// entries, since the sweep index alternates between 0 and 1.
        /// </summary>
        List<Transform> _listMoveLight = new List<Transform>();
        /// <summary>
        /// Waypoint transforms from the helicopter queue; GetRandomPoint picks each flight target
        /// from these.
        /// </summary>
        List<Transform> _listHelicopter = new List<Transform>();
        /// <summary>
        /// Aim points for the beam while hovering at a waypoint, filtered by GetLightNodeInRadius.
        /// </summary>
        List<Transform> _listLight = new List<Transform>();
        public ParticleSystem _smokePs;

        GameObject _nodeHelicopter;
        GameObject _nodeLight;

        Transform[] _nodesMoveLight;

        /// <summary>
        /// Index of the last waypoint picked; -1 means none yet, so the first pick is index 0.
        /// </summary>
        int _prevPoint = -1;

        public Transform _defaultLightNode;

        /// <summary>
        /// In code this is the x/z distance limit GetLightNodeInRadius uses when choosing beam aim
        /// points.
        /// </summary>
        float _radius = 15; // light find player radius

        /// <summary>
        /// Sweep step that flips sign at each node: _lightCount goes 0, 1, 0, 1, so the beam swings
        /// between the first two nodes.
        /// </summary>
        int _shift = 1;

        float _rotationSpeed = 1f;
        float _rotationLightSpeed = 2f;
        /// <summary>
        /// Seconds CheckZone hovers at each waypoint.
        /// </summary>
        public float wait = 5f;

        Vector3 _randomPoint;
        Transform _randomLightPoint;

        /// <summary>
        /// Seconds the player has stayed in the beam; at _timeToFind they become a suspect.
        /// </summary>
        float _lookPlayer;
        /// <summary>
        /// Seconds since the beam lost the player; past 0.5 the chase is dropped.
        /// </summary>
        float _lookNotPlayer;

        int _timeToFind = 3;

        float _range = 15f;    
        /// <summary>
        /// Arrival distance for waypoints; Follow also uses _stop + 5 (7 units) as the approach
        /// zone.
        /// </summary>
        float _stop = 2f;

        bool _pointStop;
        bool _playerFind;
        bool _init;


        /// <summary>
        /// Tilt targets are _hMove (at most 0.6) times these, so pitch peaks at 12 degrees and roll
        /// at 18.
        /// </summary>
        float _forwardTiltForce = 20f;
        float _turnTiltForce = 30f;

        Vector2 _hMove = Vector2.zero;
        Vector2 _hTilt = Vector2.zero;

        Rigidbody rb;

        /// <summary>
        /// Frame counter for the hover bob, running from 0 up to 20 and back.
        /// </summary>
        int _countUpDownMove;
        bool _moveOnSpot;
        bool _directionUpDown;
        bool _moveHorPosition;
        float _prevDegree;
        float _curDegree;
        bool _rotateRight;
        bool _rotateLeft;
        bool _outRadius;
        bool _playerInLight;
        bool _directionOnPlayer;

        bool _findSuspect;
        CharacterBase _suspect;
        Transform _moveDefaultLight;
        int _lightCount;

        /// <summary>
        /// Upward velocity change per frame while below start height; 0.1 with the default
        /// moveSpeed of 4.
        /// </summary>
        float _upForce;

        /// <summary>
        /// Altitude floor for the climb in TiltProcess and the destination LeaveScene sets.
        /// </summary>
        Vector3 _startPos;

        bool _leave;

        Destructable destr;
        BoxCollider _collider;
        Explodable explode;

        bool _isground;
        bool _falling;
       
        bool _moveToFalling;
        IEnumerator delayedLeaveScene;

        public float moveSpeed = 4f;

        bool _isInit;

        void Awake()
        {
            // Without a queue, _isInit stays false, so Start returns early and Update only adjusts
            // DefaultMove.
            if(EpisodeController.instance.events.helicopterQueue == null) return;

            _listHelicopter = EpisodeController.instance.events.helicopterQueue.helicopterNode;
            _listLight = EpisodeController.instance.events.helicopterQueue.helicopterLightNode;
            _listMoveLight = GetNode(DefaultMove.transform);
            destr = GetComponent<Destructable>();
            explode = GetComponent<Explodable>();
            _smokePs.gameObject.SetActive(false);
            _isInit = true;
        }

        /// <summary>
        /// Collects only the direct children of obj, in hierarchy order.
        /// </summary>
        List<Transform> GetNode(Transform obj)
        {
            var nodes = new List<Transform>();
            foreach(Transform l in obj)
            {
                nodes.Add(l);
            }
            return nodes;
        }

        void Start()
        {
            if (_isInit == false) return;

            // Volumetric effect for the beam; DestroyHelicopter turns it off again.
            EpisodeController.instance.cameras.currentCamera.GetVolumetric().enabled = true;  
            blades.Speed = 500f;

            _upForce = 0.025f*moveSpeed;

            // _prevPoint is still -1 here, so the first waypoint is index 0.
            GetRandomPoint();

            rb = GetComponent<Rigidbody>();
            // Non-kinematic so the added forces and, later, gravity move the body.
            rb.isKinematic = false;
            _collider = GetComponent<BoxCollider>();
          

            AppController.instance.audio.Play(gameObject, AudioSample.Helicopter, true);
            _startPos = transform.position;
            _init = true;
        }

        void Update()
        {
            // Sets DefaultMove's local roll to the negative of the body's roll, every frame, even
            // before initialisation.
            DefaultMove.transform.localEulerAngles = new Vector3(0, 0, -transform.localEulerAngles.z);
            if (_init)  
            {
                // Damage only turns into a fall while hovering at a waypoint, so a damaged
                // helicopter keeps flying to its next stop first.
                if (_moveToFalling && _pointStop)
                {
                    _falling = true;
                }

                if (_falling)
                {
                    FallHelicopter();
                }  
                else
                {
                    Patrol();
                    LiftProcess();
                    TiltProcess();
                }
            }
        }
       
        public void ReceiveDamage()
        {
              _moveToFalling = true;
            _smokePs.gameObject.SetActive(true);

            if (LevelChallengeObjectiveController.Instance != null)
                LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.DestroyHelicopter);
        }

        /// <summary>
        /// Runs every frame once falling: spins the rotors down, enables gravity and spins the body
        /// until a sweep finds something within 2 units below.
        /// </summary>
        void FallHelicopter()
        {
            if (this.delayedLeaveScene != null) StopCoroutine(this.delayedLeaveScene);
           
            // The Speed setter clamps at 0, so from 500 the rotors stop after 125 frames.
            blades.Speed -= 4;
            rb.mass = 100;
            rb.useGravity = true;

            _collider.isTrigger = false;

            if (_isground == true)
            {
                return;
            }
            else
            {
                _hMove.y += 1;
                ForwardTilt();
                // Yaw spin of moveSpeed * 30 degrees per second, which is 120 at the default
                // speed.
                transform.Rotate(transform.up * moveSpeed * Time.deltaTime * 30);
                RaycastHit isGround;

                if (rb.SweepTest(-transform.up, out isGround, 2f))
                {
                    _isground = true;
                    // On contact the helicopter explodes, takes 500 physical damage, hides its
                    // smoke and is removed.
                    explode.ExplodeIfPossible();
                    destr.ReceiveDamage(500, DamageType.PHYSICAL);

                    _smokePs.gameObject.SetActive(false);
                    DestroyHelicopter();
                }
            }
        }

        /// <summary>
        /// Hover bob, counted in frames: 20 frames of 0.05 upward velocity change, then 20 frames
        /// downward, repeating.
        /// </summary>
        void LiftProcess()
        {
            if (_moveOnSpot)
            {
                if (!_directionUpDown)
                {
                    _countUpDownMove++;
                    rb.AddRelativeForce(Vector3.up * 0.05f, ForceMode.VelocityChange);

                    if (_countUpDownMove >= 20) _directionUpDown = true;
                }
                else
                {
                    _countUpDownMove--;
                    rb.AddRelativeForce(-Vector3.up * 0.05f, ForceMode.VelocityChange);
                    if (_countUpDownMove == 0) _directionUpDown = false;
                }
            }
        }

        /// <summary>
        /// Turns the turn flags into a bank target: right gives 0.6, left alone gives -0.6, and
        /// neither gives 0.
        /// </summary>
        void TiltProcess()
        {
            if (_rotateRight == true)
            {
                _hMove.x += 1;
            }
            else
            {
                _hMove.x -= 1;
            }
            _hMove.x = Mathf.Clamp(_hMove.x, 0, 0.6f);

            if (_rotateLeft == true)
            {
                _hMove.x -= 1;        
                _hMove.x = Mathf.Clamp(_hMove.x, -0.6f, 0f);
            }

            // Unless levelling out, the helicopter pitches forward and climbs back when it is
            // below its start height; otherwise the pitch target eases to 0.
            if (!_moveHorPosition)
            {
                _hMove.y += 1;

                if (transform.position.y < _startPos.y)
                {
                    rb.AddRelativeForce(Vector3.up * _upForce, ForceMode.VelocityChange);
                }
            }
            else
            {
                _hMove.y -= 1;
            }

            ForwardTilt();
        }

        void ForwardTilt()
        {
            // Clamped at 0, so pitch is only ever forward.
            _hMove.y = Mathf.Clamp(_hMove.y, 0, 0.6f);
            _hTilt.x = Mathf.Lerp(_hTilt.x, _hMove.x * _turnTiltForce, Time.deltaTime);
            _hTilt.y = Mathf.Lerp(_hTilt.y, _hMove.y * _forwardTiltForce, Time.deltaTime);
            // Pitch and roll come from _hTilt while the current yaw is kept, so the turning done
            // in Follow is preserved.
            rb.transform.localRotation = Quaternion.Euler(_hTilt.y, rb.transform.localEulerAngles.y, -_hTilt.x);
        }

        /// <summary>
        /// Each frame chooses between chasing the lit player (target 1) and flying to the current
        /// waypoint (target 2).
        /// </summary>
        void Patrol()
        {
            DefaultMoveLight();
            
            if (FindPlayer())
            {
                // While the player is lit, the helicopter hovers level without banking and the
                // sight timer runs.
                _moveOnSpot = true;
                _rotateRight = false;
                _rotateLeft = false;
                _moveHorPosition = true;
                _playerFind = true;
                _lookNotPlayer = 0;
                _lookPlayer += Time.deltaTime;

                // The target is the player's x/z at the helicopter's own height, so only
                // horizontal motion is sought.
                Follow(new Vector3(_suspect.transform.position.x, transform.position.y, _suspect.transform.position.z), 1); // move to player

                if (!_findSuspect && (_lookPlayer >= _timeToFind))
                {
                    FindSuspect();
                }
            }
            else
            {
                _lookNotPlayer += Time.deltaTime;

                // The sight timer resets here, so the _timeToFind count restarts on the next
                // sighting.
                if (_lookNotPlayer > 0.5f)
                {
                    _lookPlayer = 0;
                    _playerFind = false;
                    Follow(new Vector3(_randomPoint.x, transform.position.y, _randomPoint.z), 2);
                }
                else if (_playerFind && _lookNotPlayer < 0.5f)
                {
                    // During the first 0.5 s of lost sight it keeps chasing the suspect; with no
                    // earlier chase, neither branch calls Follow and the helicopter only bobs and
                    // tilts.
                    Follow(new Vector3(_suspect.transform.position.x, transform.position.y, _suspect.transform.position.z), 1);
                }
            }
        }

        /// <summary>
        /// Moves the body and aims the beam toward pos. range is the distance from the body to pos
        /// and dist is the distance from the light to pos.
        /// </summary>
        void Follow(Vector3 pos, int target)
        {   
            var range = Vector3.Distance(transform.position, pos);
            var dist = Vector3.Distance(light.transform.position, pos);
           
            _prevDegree = _curDegree;
            _curDegree = transform.eulerAngles.y;
            var dir = pos - transform.position;
            var angle = Vector3.Angle(transform.forward, dir);

            // Turn direction is read from the change in yaw between frames, only for waypoints
            // more than 7 units away and more than 20 degrees off the nose.
            if (range > _stop + 5 && target == 2 && angle > 20)
            {
                // Wraps across 0/360: previous 5 and current 355 makes previous 360, so a left
                // turn; previous 355 and current 5 makes previous 0, which sets neither flag this
                // frame.
                if (_prevDegree > 350 && _curDegree < 10)
                {
                    _prevDegree = 0;
                }
                if (_prevDegree < 10 && _curDegree > 350)
                {
                    _prevDegree = 360;
                }

                if (_prevDegree > 0 && _prevDegree < _curDegree)
                {
                    _rotateRight = true;
                }
                else if (_prevDegree > 0 && _prevDegree > _curDegree)
                {
                    _rotateLeft = true;
                }
            }
            else
            {
                _rotateRight = false;
                _rotateLeft = false;
            }

            // Hysteresis: _outRadius turns on when the light is more than 15 units from the target
            // and off when it is under 3.
            if (target == 1)
            {
                if (dist > _range)
                {
                    _outRadius = true;
                }
                else if (dist < 3)
                {
                    _outRadius = false;
                }

                // With the hysteresis above, the body advances while the light stays more than 3
                // units off and the body more than 2, and the beam is slerped onto the player.
                if ((range > _stop && dist > _range && !_outRadius) || (_outRadius && range > _stop && dist > 3))
                {
                    _directionOnPlayer = true;
                    transform.position += transform.forward * moveSpeed * Time.deltaTime;
                    light.transform.rotation = Quaternion.Slerp(light.transform.rotation, Quaternion.LookRotation(_suspect.transform.position - light.transform.position), _rotationLightSpeed * Time.deltaTime);
                }
                else if ((range <= _stop) || (dist <= _range))
                {
                    light.transform.rotation = Quaternion.Slerp(light.transform.rotation, Quaternion.LookRotation(_suspect.transform.position - light.transform.position), _rotationLightSpeed * Time.deltaTime);
                }

                // The body turns toward the player only during an advance, and only until it is
                // within 5 degrees.
                if (angle > 5.0f && _directionOnPlayer)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(pos - transform.position), _rotationSpeed * Time.deltaTime);
                }
                else
                {
                    _directionOnPlayer = false;
                }

            }
            else if (range > _stop)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(pos - transform.position), _rotationSpeed * Time.deltaTime);
                transform.position += transform.forward * moveSpeed * Time.deltaTime;
            }
            else if (range <= _stop && !_pointStop)
            {
                // _pointStop, set at once by CheckZone, keeps this from starting twice; after
                // LeaveScene, arriving at _startPos removes the helicopter instead.
                if (_leave == false)
                {
                    GetRandomLightPoint();
                    StartCoroutine(CheckZone());
                }
                else
                {
                    DestroyHelicopter();
                }
            }

            if (_pointStop)
            {
                light.transform.rotation = Quaternion.Slerp(light.transform.rotation, Quaternion.LookRotation(_randomLightPoint.transform.position - light.transform.position), _rotationLightSpeed * Time.deltaTime);
            }

            // Within 7 units of a waypoint the helicopter levels out for the approach.
            if (range <= _stop + 5 && _pointStop == false)
            {
                _moveHorPosition = true;
            }
        }

        /// <summary>
        /// Runs once per helicopter: tags the suspect, publishes a police report and shows the
        /// danger indicator.
        /// </summary>
        void FindSuspect()
        {
            if (_findSuspect == true) return;
            _findSuspect = true;
           
            AllTheTags.AddTag(_suspect.gameObject, "SUSPECT");
            CallCops();

            EpisodeController.instance.cameras.currentCamera.ShowDanger();
        }

        /// <summary>
        /// Hovers for `wait` seconds, then resumes forward flight and picks the next waypoint,
        /// which clears _pointStop.
        /// </summary>
        IEnumerator CheckZone()
        {
            _pointStop = true;
            _moveOnSpot = true;
            _rotateRight = false;

            yield return new WaitForSeconds(wait);

            _moveHorPosition = false;
            _moveOnSpot = false;

            GetRandomPoint();
        }

        void GetRandomPoint()
        {
            if (_leave) return;

            // Rerolls only when the previous pick was 0: with three waypoints the order is 0, then
            // 1 or 2, then 0, and so on. With a single waypoint it stays 0.
            int _initPoint = 0;
            while (_prevPoint == _initPoint && _listHelicopter.Count > 1) _initPoint = Random.Range(0, _listHelicopter.Count);
            _prevPoint = _initPoint;

            _randomPoint = _listHelicopter[_initPoint].position;
            _pointStop = false;
        }

        void CallCops()
        {
            Messenger.episode.Publish(new PoliceReportMessage(null, null, _suspect, true));
        }

        /// <summary>
        /// The acquisition step casts along the beam for up to 100 units and looks for a qualifying
        /// player within 5 units of the hit; the tracking step then casts from the light toward
        /// that suspect.
        /// </summary>
        bool FindPlayer()
        {
  
            if (!_playerInLight)
            {
                RaycastHit hit;
                if (Physics.Raycast(light.transform.position, light.transform.TransformDirection(Vector3.forward), out hit, 100f))
                {
                    var colliders = Physics.OverlapSphere(hit.point, 5);
                    foreach (var collider in colliders)
                    {
                        if (collider.CompareTag("PlayerCharacter"))
                        {
                            // Expects each PlayerCharacter-tagged collider to carry a
                            // PlayerCharacter component.
                            var cloackComponent = collider.gameObject.GetComponent<PlayerCharacter>();

                            if (cloackComponent.specStatus.IsCloacked == false && !AllTheTags.HasTag(collider.gameObject, "BUSTED"))
                            {
                                _suspect = collider.gameObject.GetComponent<CharacterBase>();
                                _playerInLight = true;
                            }
                        }
                    }
                }
            }      
            if (_playerInLight)
            {
                var dirP = _suspect.transform.position - light.transform.position;
                var mag = dirP.magnitude;
                var dirN = dirP / mag;

                RaycastHit hit;
               
                // The ray reaches 5 units past the suspect. A hit on layer 10 or 23 with the
                // player nearby drops tracking; any other hit near the player keeps it.
                if (Physics.Raycast(light.transform.position, dirN, out hit, mag + 5))
                {
                    var colliders3 = Physics.OverlapSphere(hit.point, 5);
                    foreach (var collider3 in colliders3)
                    {
                        if (collider3.CompareTag("PlayerCharacter") == true && hit.transform.gameObject.layer != 10 && hit.transform.gameObject.layer != 23)
                        {
                            return true;
                        }
                        if (hit.transform.gameObject.layer == 10 || hit.transform.gameObject.layer == 23)
                        {
                            if (collider3.CompareTag("PlayerCharacter"))
                            {
                                Debug.Log(
                                    "<color=red>!!!!!!! LOST PLAYER </color>");
                                _playerInLight = false;
                                return false;
                            }
                        }
                    }
                }
              
            }

            // Other misses return false without clearing _playerInLight, so tracking retries on
            // the next frame.
            return false;
        }

        /// <summary>
        /// Idle sweep, paused while hovering at a waypoint or tracking a player.
        /// </summary>
        void DefaultMoveLight()
        {
            if (_pointStop || _playerInLight) return;

            if (_moveDefaultLight == null)
            {
                _moveDefaultLight = _listMoveLight[0];
                _lightCount = 0;
            }
         
            var dir = _moveDefaultLight.position - light.transform.position;
            var angle = Vector3.Angle(light.transform.forward, dir);
            light.transform.rotation = Quaternion.Slerp(light.transform.rotation, Quaternion.LookRotation(_moveDefaultLight.position - light.transform.position), 2 * Time.deltaTime);

            // Once the beam is within 1 degree of the current node, it moves on to the next one.
            if (angle < 1)
            {
                _lightCount = _lightCount >= 0 ? _lightCount + _shift : 0;
                _moveDefaultLight = _listMoveLight[_lightCount];
                _shift = _shift * -1;
            }
        }

        /// <summary>
        /// If no node is in range, _defaultLightNode is used and the random index is ignored.
        /// </summary>
        void GetRandomLightPoint()
        {
            var index = Random.Range(0, GetLightNodeInRadius().Count);
            _randomLightPoint = GetLightNodeInRadius().Count > 0 ? GetLightNodeInRadius()[index] : _defaultLightNode;          
        } 

        List<Transform> GetLightNodeInRadius()
        {
            // Distance is measured in x/z only, ignoring height.
            return _listLight.Where(c => Vector2.Distance(new Vector2(c.transform.position.x, c.transform.position.z), new Vector2(light.transform.position.x, light.transform.position.z)) < _radius).ToList();
        }

        /// <summary>
        /// Repeat calls do nothing. It sends the helicopter back to its start position, where
        /// Follow removes it.
        /// </summary>
        void LeaveScene()
        {
            if (_leave == true) return;
            _leave = true;
            _pointStop = false;
            _randomPoint = _startPos;
        }

        /// <summary>
        /// Ends the helicopter event if one is set, stops the looping sound, destroys the object
        /// and turns the volumetric effect off.
        /// </summary>
        void DestroyHelicopter()
        {
            if (EpisodeController.instance.events.helicopterEvent) {
                EpisodeController.instance.events.helicopterEvent.EndEvent();
            }
            AppController.instance.audio.Stop(gameObject, AudioSample.Helicopter, STOP_MODE.IMMEDIATE);
            Destroy(gameObject);
            EpisodeController.instance.cameras.currentCamera.GetVolumetric().enabled = false;
        }

        public GameObject DefaultMove;
        public bool cellPhoneEvent;

        /// <summary>
        /// Calls tickAct once per second, delay times, then calls act: with delay 3 it ticks at
        /// about 0, 1 and 2 seconds and acts at about 3.
        /// </summary>
        IEnumerator DelayedAction(int delay, System.Action act, System.Action tickAct = null)
        {
            for (int i = 0; i < delay; i++)
            {
                if (tickAct != null)
                    tickAct();

                yield return new WaitForSeconds(1f);
            }
            if (act != null)
                act();
        }
    }
}
