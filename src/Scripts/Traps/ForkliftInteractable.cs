/*
 * Makes a forklift the player can drive, carry boxes with, and hit characters with. StartDrive
 * parents the player into the vehicle, and from then on Update turns that player's input into
 * motor torque, brake torque and front-wheel steering on the WheelColliders. FromTriggerEnter, fed
 * by the trigger, picks up a box that a backward raycast confirms and raises the lift through
 * MoveLift, or damages characters it touches. StopDrive looks for a free entrance, and when it
 * finds one it drops any box and returns the player to the world. The owner, used and currentBox
 * fields are shared state that all of these paths read and reset.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using cakeslice;
using Interactables.Base;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Interactables.Traps
{
    public class ForkliftInteractable : MonoBehaviour, InteractionSource, InteractionDrive
    {
        public float driveTime = 5f;
        public float force = 10f;
        public string startDriveContext;

        public string stopDriveContext;

        public string useBox;
        public string forwardContext;

        public string backContext;

        public int damage = 3;

        public BoxCollider trigger;

        private InteractableObject io;

        /// <summary>
        /// True from StartDrive until a successful StopDrive. Update, FromTriggerEnter and the
        /// interaction list all depend on it.
        /// </summary>
        private bool used;

        private Collider col;

        private Bounds prevBounds;

        private Rigidbody rigidBody;

        public Drawer[] drawersTire;

        public Transform centerMass;

        public float liftSpeed = 2f;
        public GameObject lift;

        /// <summary>
        /// Indexes 2 and 3 are the steered wheels. UpdateWheels pairs wheelMeshes[i] with
        /// wheelCols[i], so this array needs at least as many entries as wheelMeshes.
        /// </summary>
        public WheelCollider[] wheelCols = new WheelCollider[4];

        public GameObject[] wheelMeshes = new GameObject[4];

        public GameObject[] stopLight = new GameObject[3];

        public GameObject[] gabariteLight = new GameObject[2];
        /// <summary>
        /// Tried in list order by EntrancePos, and the first free one wins.
        /// </summary>
        public List<Transform> enterancesList = new List<Transform>();
        private List<Outline> _outlineList = new List<Outline>();
        private Vector3 entPos = Vector3.zero;

        public float maxSpeed = 60f;

        private Explodable explodable;

        /// <summary>
        /// Registered on the Explodable only while someone drives, so its listener can rely on
        /// owner being set.
        /// </summary>
        private UnityEvent onExp;

        private Ui.DynamicLocalizedString startContextDLString;

        private Ui.DynamicLocalizedString stopContextDLString;

        private Ui.DynamicLocalizedString useBoxDLString;

        private Ui.DynamicLocalizedString forwardContextDLString;

        private Ui.DynamicLocalizedString backContextDLString;

        private PlayerCharacter owner;

        public GameObject rayGo;

        public BoxItemTrap currentBox;

        /// <summary>
        /// Reverses the sign of the motor torque and of the steering angle, and stops the spin of
        /// the wheel meshes.
        /// </summary>
        public bool DrivingWheels;

        /// <summary>
        /// True while MoveLift runs in either direction. It blocks picking up a box and dropping
        /// one.
        /// </summary>
        private bool isLifted;

        /// <summary>
        /// Only the runs started from BoxActivate and StopDrive are stored here, so StopDrive can
        /// cancel a raise that is still in progress.
        /// </summary>
        private Coroutine liftRoutine;
        
        /// <summary>
        /// Leaves the body kinematic until someone drives, and sets the lift to 0.2, the same
        /// lowered height that MoveLift uses as its down target.
        /// </summary>
        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            if (trigger == null)
            {
                Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
            }
            trigger.isTrigger = true;
            col = GetComponent<Collider>();
            rigidBody = GetComponent<Rigidbody>();
            rigidBody.centerOfMass = centerMass.localPosition;
            rigidBody.isKinematic = true;
            lift.transform.localPosition = new Vector3(lift.transform.localPosition.x, 0.2f, lift.transform.localPosition.z);
            explodable = GetComponent<Explodable>();
            ShowStopLight(false);
            ShowGabariteLight(false);
            onExp = new UnityEvent();
            // On explosion the driver is first ejected and then given 1000 physical damage.
            onExp.AddListener(
                delegate
                {
                    GetPlayerOff();
                    owner.health.ReceiveDamage(1000f, DamageType.PHYSICAL, false, string.Empty);
                });
            startContextDLString = new Ui.DynamicLocalizedString(startDriveContext, Ui.LocalizationStrings.Category_Interactable);
            stopContextDLString = new Ui.DynamicLocalizedString(stopDriveContext, Ui.LocalizationStrings.Category_Interactable);
            useBoxDLString = new Ui.DynamicLocalizedString(useBox, Ui.LocalizationStrings.Category_Interactable);
            forwardContextDLString = new Ui.DynamicLocalizedString(forwardContext, Ui.LocalizationStrings.Category_Interactable);
            backContextDLString = new Ui.DynamicLocalizedString(backContext, Ui.LocalizationStrings.Category_Interactable);
        }

        private void DisableOutline(bool value)
        {
            io.ignoreShowOutline = value;
        }

        public void ShowStopLight(bool value)
        {
            for (int i = 0; i < stopLight.Length; i++)
            {
                stopLight[i].SetActive(value);
            }
        }

        /// <summary>
        /// Toggles the lights every 0.5 s. The first toggle turns them off because show starts
        /// false. The loop only checks showGabarite after each wait, so StopDrive also switches the
        /// lights off directly.
        /// </summary>
        public IEnumerator GabariteLight()
        {
            bool show = false;
            while (showGabarite)
            {
                yield return new WaitForSeconds(0.5f);
                ShowGabariteLight(show);
                show = !show;
            }
        }

        private void ShowGabariteLight(bool value)
        {
            for (int i = 0; i < gabariteLight.Length; i++)
            {
                gabariteLight[i].SetActive(value);
            }
        }

        /// <summary>
        /// While the forklift is occupied, only the driver gets entries. None are offered when an
        /// Explodable exists but cannot explode. The forward and back entries have empty callbacks
        /// and serve only as labeled hints. Joysticks show USE_SKILL and AIM, matching the buttons
        /// that Update reads for controllers. The box drop is offered only while a box is held and
        /// the lift is idle.
        /// </summary>
        IEnumerable<Interaction> InteractionSource.GetInteractions(CharacterBase user)
        {
            List<Interaction> interactions = new List<Interaction>();
            if (owner != null && user != owner) return interactions;
            if (explodable != null && !explodable.canExplode) return interactions;
            if (!used)
            {
                interactions.Add(new GenericInteraction(startContextDLString.Value, InteractionType.PICK_UP, io, StartDrive));
            }
            else
            {
                interactions.Add(new GenericInteraction(stopContextDLString.Value, InteractionType.PICK_UP, io, StopDrive));
                if (AppController.instance.input.GetActiveController(owner.playerID).type == ControllerType.Joystick)
                {
                    interactions.Add(new GenericInteraction(forwardContextDLString.Value, InteractionType.USE_SKILL, io, delegate { }));
                    interactions.Add(new GenericInteraction(backContextDLString.Value, InteractionType.AIM, io, delegate { }));
                }    
                else
                {
                interactions.Add(new GenericInteraction(forwardContextDLString.Value, InteractionType.ACCELERATE, io, delegate { }));
                interactions.Add(new GenericInteraction(backContextDLString.Value, InteractionType.BRAKE, io, delegate { }));
                }
            }
            if (currentBox != null && !isLifted) interactions.Add(new GenericInteraction(useBoxDLString.Value, InteractionType.USE, io, DropBox));
            return interactions;
        }

        /// <summary>
        /// The lowering started here is not stored in liftRoutine.
        /// </summary>
        private void DropBox(GameObject activator, Interaction interaction)
        {
            currentBox.DropBox();
            currentBox = null;
            StartCoroutine(MoveLift(false));
        }

        /// <summary>
        /// Acts only while the driving animation flag is set. The player is placed at local (2,1,0)
        /// before being unparented, so that offset is taken relative to the forklift.
        /// </summary>
        public void GetPlayerOff()
        {
            PlayerCharacter o = owner;
            if (owner == null) return;
            if (o.animations.isDriving)
            {
                o.animations.isDriving = false;
                o.transform.localPosition = new Vector3(2, 1, 0);
                o.transform.parent = null;
                o.transform.eulerAngles = new Vector3(0, 20, 0);
                o.movement.Resume();
                o.input.UpdateState();
            }
        }

        /// <summary>
        /// Applies the brake first. If no entrance is free, it returns with the driver still inside
        /// and with used and owner unchanged.
        /// </summary>
        public void StopDrive(GameObject activator, Interaction interaction)
        {
            AddBrakeTorque(1000f);
            entPos = EntrancePos();
            if (entPos == Vector3.zero) return;
            used = false;

            AppController.instance.input.StopVibration(owner.playerID);
            if (currentBox != null)
            {
                currentBox.DropBox();
                currentBox = null;
                if (liftRoutine != null) StopCoroutine(liftRoutine);
                liftRoutine = StartCoroutine(MoveLift(false));
            }
            // The coroutine takes owner as an argument and reads the entPos field, so clearing
            // owner right afterwards is harmless.
            StartCoroutine(ChildPlayer(false, owner));
            owner = null;
            explodable.OnExplodeEvents.Remove(onExp);
            UpdateGraph();
            ShowStopLight(false);
            showGabarite = false;
            ShowGabariteLight(false);
            DisableOutline(false);
            AppController.instance.audio.Stop(gameObject, AudioBank.AudioSample.Forklift_Idle, FMOD.Studio.STOP_MODE.IMMEDIATE);
            _isEngineSound = false;

        }

        /// <summary>
        /// Returns the local position of the first entrance whose 1-unit sphere overlaps no
        /// collider on the given mask. It returns Vector3.zero when every entrance is blocked, and
        /// StopDrive treats that value as no exit available.
        /// </summary>
        private Vector3 EntrancePos()
        {
            LayerMask lm = 574465;
            foreach (Transform enterance in enterancesList)
            {
                Collider[] colliders = new Collider[50];
                Physics.OverlapSphereNonAlloc(enterance.position, 1f, colliders, lm);
                bool isFree = false;
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i] == null) continue;

                    isFree = true;
                    break;
                }
                if (!isFree)
                {
                    return enterance.localPosition;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Turning off kinematic here lets the WheelColliders move the body. The idle sound follows
        /// through SoundDelay.
        /// </summary>
        public void StartDrive(GameObject activator, Interaction interaction)
        {
            owner = activator.GetComponent<PlayerCharacter>();
            AppController.instance.input.StartVibration(owner.playerID, 0.05f, 0.05f);
            used = true;
            explodable.OnExplodeEvents.Add(onExp);
            StartCoroutine(ChildPlayer(true, owner));
            rigidBody.isKinematic = false;
            DisableOutline(true);
            showGabarite = true;
            StartCoroutine(GabariteLight());
            UpdateGraph();
            StartCoroutine(SoundDelay());
        }

        /// <summary>
        /// A physics step falls between the two halves. On entry, the collider, interpolation and
        /// visibility are turned off before the player is parented at the origin. On exit, the
        /// player is placed at entPos and unparented before the collider comes back, and the body
        /// is left kinematic.
        /// </summary>
        private IEnumerator ChildPlayer(bool child, PlayerCharacter player)
        {

            if (child)
            {
                ChangeLayer("Vehicle");
                player.GetComponent<Collider>().enabled = false;
                player.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                player.animations.anim.GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForFixedUpdate();
                player.transform.parent = transform;
                player.transform.localPosition = Vector3.zero;
                player.movement.Pause();
                player.input.UpdateState();
                player.animations.isDriving = true;
            }
            else
            {
                player.transform.localPosition = entPos;
                player.transform.parent = null;
                player.transform.eulerAngles = new Vector3(0, 20, 0);
                yield return new WaitForFixedUpdate();
                player.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                player.GetComponent<Collider>().enabled = true;
                player.GetComponent<Rigidbody>().isKinematic = true;
                player.animations.anim.GetComponent<MeshRenderer>().enabled = true;
                ChangeLayer("DynamicObjects");
                player.movement.Resume();
                player.input.UpdateState();
                player.animations.isDriving = false;
            }
        }

        /// <summary>
        /// The idle loop starts only if the player is still driving after the 1 s start sound.
        /// </summary>
        private IEnumerator SoundDelay()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.ForkLift_Start, gameObject);
            yield return new WaitForSeconds(1f);
            if (used) AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Forklift_Idle, true);
        }

        private void ChangeLayer(string name)
        {
            int layer = LayerMask.NameToLayer(name);
            gameObject.layer = layer;
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].gameObject.layer = layer;
            }
            lift.layer = layer;

        }

        /// <summary>
        /// The spin converts rpm into degrees for this frame. For example, 120 rpm is 2 rev/s,
        /// which is 720°/s, so at a delta of 1/60 s the mesh turns 12° per frame. The collider's
        /// steer angle is copied onto the mesh's y rotation.
        /// </summary>
        public void UpdateWheels()
        {
            for (int i = 0; i < wheelMeshes.Length; i++)
            {
                if (!DrivingWheels)
                    wheelMeshes[i].transform.Rotate((wheelCols[i].rpm / 60) * 360 * Time.deltaTime, 0, 0);

                Vector3 temp = wheelMeshes[i].transform.localEulerAngles;
                temp.y = wheelCols[i].steerAngle;
                wheelMeshes[i].transform.localEulerAngles = temp;
            }
        }

        private void AddMotorTorque(float value)
        {
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].motorTorque = value;
            }
        }

        /// <summary>
        /// Averages the negated rpm and takes the absolute value. For example, -30, -30, -50 and
        /// -50 give a sum of 160 and a result of 40. Wheels spinning in opposite directions cancel
        /// each other out.
        /// </summary>
        private float GetSmoothRPM()
        {
            float temp = 0f;
            for (int i = 0; i < wheelCols.Length; i++)
            {
                temp -= wheelCols[i].rpm;
            }
            return Mathf.Abs(temp / wheelCols.Length);
        }

        private void AddBrakeTorque(float value)
        {
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].brakeTorque = value;
            }
        }

        private void ShowDrawerTire(bool value)
        {
            for (int i = 0; i < drawersTire.Length; i++)
            {
                if (value) drawersTire[i].BeginLineDecal(DecalFXObj.DecalE.Tire);
                else drawersTire[i].StopLineDecal();
            }
        }

        private bool _isEngineSound;
        private bool showGabarite;

        /// <summary>
        /// Does nothing unless someone is driving and that player has input.
        /// </summary>
        public void Update()
        {
            if (!used) return;
            PlayerCharacterInput input = owner.input;
            if (input == null) return;

            float vertVel = 0f;
            float horVel = 0f;

            {
                horVel = input.GetHorizontalAxis();
                vertVel = input.GetVerticalAxis();
            }

            // Any controller that is not a keyboard drives from buttons: front acceleration gives
            // 1 and aim gives -1, in place of the stick.
            if (AppController.instance.input.GetActiveController(owner.playerID).type != ControllerType.Keyboard)
            {
                vertVel = 0f;
                if (input.GetAcselerationFront()) vertVel = 1f;
                else if (input.GetAim()) vertVel = -1f;
            }

            // Both axes are replaced by the values that the screen-bounds check returns.
            Vector2 validPos = PlayerCharacterMovement.ValidPlayerPosInScreen(owner.playerID, horVel, vertVel, transform.forward);
            horVel = validPos.x;
            vertVel = validPos.y;

            float rpm = GetSmoothRPM();
            int dir = !DrivingWheels ? 1 : -1;
            // Torque is applied only while the average rpm is below maxSpeed. At or above it, the
            // else branch brakes even while input is held, and the stop light stays off because
            // the input is not neutral.
            if (vertVel > 0.1f && rpm < maxSpeed)
            {
                AddBrakeTorque(0);
                AddMotorTorque(-500 * dir);
                ShowStopLight(false);
                showTire = true;
                if (!_isEngineSound)
                {
                    _isEngineSound = true;
                }
            }
            else if (vertVel < -0.1f && rpm < maxSpeed)
            {
                AddBrakeTorque(0);
                AddMotorTorque(500 * dir);
                ShowStopLight(false);
                showTire = true;
                if (!_isEngineSound)
                {
                    _isEngineSound = true;
                }
            }
            else
            {
                // The stop light and tire marks respond only to neutral input, not to braking at
                // the speed limit.
                if (vertVel < 0.1f && vertVel > -0.1f)
                {
                    ShowStopLight(true);
                    _isEngineSound = false;
                    showTire = false;
                }
                AddBrakeTorque(1000);
                AddMotorTorque(0);
            }

            // Each frame moves the steer angle of wheels 2 and 3 by a fraction of the remaining
            // gap. With a delta of 0.02 s, that is 2% toward ±45° or 0°. Negative horizontal input
            // steers toward +steerAngle.
            float turnSpeed = 1f;
            int steerAngle = !DrivingWheels ? 45 : -45;
            if (horVel < -0.01f)
            {
                wheelCols[2].steerAngle = Mathf.Lerp(wheelCols[2].steerAngle, steerAngle, Time.deltaTime * turnSpeed);
                wheelCols[3].steerAngle = Mathf.Lerp(wheelCols[3].steerAngle, steerAngle, Time.deltaTime * turnSpeed);
            }
            else if (horVel > 0.01f)
            {
                wheelCols[2].steerAngle = Mathf.Lerp(wheelCols[2].steerAngle, -steerAngle, Time.deltaTime * turnSpeed);
                wheelCols[3].steerAngle = Mathf.Lerp(wheelCols[3].steerAngle, -steerAngle, Time.deltaTime * turnSpeed);
            }
            else
            {
                wheelCols[2].steerAngle = Mathf.Lerp(wheelCols[2].steerAngle, 0, Time.deltaTime * turnSpeed);
                wheelCols[3].steerAngle = Mathf.Lerp(wheelCols[3].steerAngle, 0, Time.deltaTime * turnSpeed);
            }

            UpdateWheels();
            ShowDrawerTire(showTire);
        }

        private void LateUpdate()
        {
        }

        private bool showTire;

        private int delayUp;


        public void UpdateGraph()
        {
            if (ReferenceEquals(col, null)) return;
        }

        /// <summary>
        /// The box becomes kinematic and a child of the lift, offset by its own zMod and yRotation,
        /// before the lift rises.
        /// </summary>
        private void BoxActivate()
        {
            currentBox.rb.isKinematic = true;
            currentBox.transform.parent = lift.transform;
            currentBox.transform.localPosition = new Vector3(0, 1.1f, -1.35f + currentBox.zMod);
            currentBox.transform.localEulerAngles = new Vector3(0, currentBox.yRotation, 0);
            liftRoutine = StartCoroutine(MoveLift(true));
        }

        /// <summary>
        /// Targets 4.6 when raising and 0.2 when lowering, moving liftSpeed units per second after
        /// each end of frame until within 0.1. For example, raising from 0.2 at a speed of 2 takes
        /// about 2.15 s.
        /// </summary>
        private IEnumerator MoveLift(bool up)
        {
            float yPos = up ? 4.6f : 0.2f;
            isLifted = true;
            while (Mathf.Abs(lift.transform.localPosition.y - yPos) > 0.1f)
            {
                yield return new WaitForEndOfFrame();
                lift.transform.localPosition = Vector3.MoveTowards(lift.transform.localPosition, new Vector3(lift.transform.localPosition.x, yPos, lift.transform.localPosition.z), Time.deltaTime * liftSpeed);
            }
            isLifted = false;
        }


        public void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Ray ray = new Ray(rayGo.transform.position, -transform.forward * 100);
            Gizmos.DrawRay(ray);
        }

        /// <summary>
        /// Boxes are taken only while no box is held and the lift is idle. The raycast from rayGo,
        /// pointing backward, has to hit this box first. A box already used is skipped when it
        /// checks use.
        /// </summary>
        public void FromTriggerEnter(Collider other)
        {
            if (!used) return;
            BoxItemTrap box = other.GetComponent<BoxItemTrap>();

            if (box != null)
            {
                if (currentBox == null && !isLifted)
                {
                    if (box.checkUse && box.getUsed()) return;
                    Ray ray = new Ray(rayGo.transform.position, -transform.forward);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 100f) && hit.transform.gameObject == other.gameObject)
                    {
                        currentBox = box;
                        BoxActivate();
                    }
                }

            }

            // Other players take only non-lethal damage, while the driver is exempt.
            if (EpisodeController.instance.characters.IsPlayer(other.gameObject))
            {
                if (other.gameObject != owner.gameObject)
                {
                    CharacterHealth h = other.gameObject.GetComponent<CharacterHealth>();
                    h.ReceiveNonLethalDamage(damage, string.Empty);
                }
            }
            else
            {
                // A kill message is published only for targets not tagged DEAD. Such targets then
                // take non-lethal damage and 100 physical damage.
                CharacterHealth h = other.gameObject.GetComponent<CharacterHealth>();
                if (h == null) return;
                if (!other.gameObject.HasTag("DEAD")) Messenger.episode.Publish(new KillDriveMessage(1));
                h.ReceiveNonLethalDamage(damage, string.Empty);
                h.ReceiveDamage(100f, DamageType.PHYSICAL, true, string.Empty);
            }
        }
    }
}
