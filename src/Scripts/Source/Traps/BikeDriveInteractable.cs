/*
 * Lets one player character ride a physics bike built from WheelColliders. StartDrive mounts the
 * rider, and StopDrive puts the rider down at a free entrance point; both also turn the lights,
 * sounds, trigger kills and panic source on or off. While the bike is in use, Update turns the
 * owner's input into motor, brake and steering values and runs the engine-sound state machine.
 * FixedUpdate lines up the wheel meshes, counts down the break timer and keeps the bike upright.
 * The used flag and owner are the shared state that every per-frame method checks first.
 */
using UnityEngine;
using Ui;
using Interactables.Base;
using System.Collections;
using System.Collections.Generic;
using static Assets.Scripts.Audio.AudioBank;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Assets.Scripts.Controllers.Game.AchievementController;


namespace Interactables.Traps
{
    public class BikeDriveInteractable : MonoBehaviour, InteractionSource, InteractionDrive
    {
        public string startDriveContext;
        public string stopDriveContext;
        public string forwardContext;
        public string backContext;
        public string lightContext;
        public string brokeContext;
        public Transform centerMass;
        public bool DrivingWheels;
        public Transform fork;
        public TriggerListener triggerListener;
        public float driveTime = 5f;
        public float force = 10f;
        public int damage = 3;
        public float liftSpeed = 2f;
        public float maxSpeed = 60f;
        public WheelCollider[] wheelCols = new WheelCollider[2];
        public GameObject[] wheelMeshes = new GameObject[2];
        public GameObject[] stopLight = new GameObject[3];
        public GameObject light;
        public Drawer tireDrawer;
        /// <summary>
        /// Candidate dismount points, tried in list order by EntrancePos.
        /// </summary>
        public List<Transform> enterancesList = new List<Transform>();
        public List<GameObject> driverModel;
        public Flamable flamable;

        /// <summary>
        /// Counts down only while the bike is driven. It is set from BROKE_TIME only in Awake, so
        /// it adds up over every ride rather than each one.
        /// </summary>
        private float currentBrokeTimer;
        private bool isBroke;
        private const float BROKE_TIME = 120f;
        private DynamicLocalizedString startContextDLString;
        private DynamicLocalizedString stopContextDLString;
        private DynamicLocalizedString useLightDLString;
        private DynamicLocalizedString forwardContextDLString;
        private DynamicLocalizedString backContextDLString;
        private DynamicLocalizedString brokeContextDLString;
        private PanicSource panicSource;
        private List<cakeslice.Outline> _outlineList = new List<cakeslice.Outline>();

        private InteractableObject io;
        private bool used;
        private Rigidbody rigidBody;
        private bool isLifted;
        /// <summary>
        /// Local dismount position worked out by StopDrive and applied by ChildPlayer when the
        /// rider gets off.
        /// </summary>
        private Vector3 entPos = Vector3.zero;
        private Explodable explodable;
        /// <summary>
        /// Created once so the same listener instance can be added to and removed from the
        /// Explodable's event list.
        /// </summary>
        private UnityEngine.Events.UnityEvent onExp;
        private bool drawTire = false;
        /// <summary>
        /// Seconds of continuous acceleration left before the sound switches to the
        /// max-acceleration loop; it is reset to 3 whenever the bike is not accelerating.
        /// </summary>
        private float timeAcc = 3f;
        private bool _isEngineSound;

        /// <summary>
        /// Drives which looping engine sample plays. Update compares it with prevState so each loop
        /// starts only on a change of state.
        /// </summary>
        enum BikeStateE {
            None,
            Start,
            Idle,
            Acceleration,
            Revers,
            MaxAcceler
        };
        private BikeStateE bikeState;
        private BikeStateE prevState;

        /// <summary>
        /// Pairs a wheel mesh with its collider, along with the collider's starting local position,
        /// which is used as the mesh height when the wheel is in the air.
        /// </summary>
        public class WheelData
        {
            public Transform wheelTransform;
            public WheelCollider col;
            public Vector3 wheelStartPos;
        }
        private WheelData[] wheelsData;
        private Quaternion rotateRight;
        private Quaternion rotateLeft;
        private Quaternion rotateNormal;

        /// <summary>
        /// The player currently riding, or null. GetInteractions hides the bike from anyone else
        /// while it is set.
        /// </summary>
        public PlayerCharacter owner;

        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            rigidBody = GetComponent<Rigidbody>();
            explodable = GetComponent<Explodable>();
            // Moves the rigidbody's centre of mass to the marker's local position, which changes
            // how the bike tips and turns.
            rigidBody.centerOfMass = centerMass.localPosition;

            ShowStopLight(false);

            onExp = new UnityEngine.Events.UnityEvent();
            // When the bike explodes this listener calls GetPlayerOff, but only after StartDrive
            // has added it to the Explodable's event list.
            onExp.AddListener(GetPlayerOff);

            startContextDLString = new DynamicLocalizedString(startDriveContext, Ui.LocalizationStrings.Category_Interactable);
            stopContextDLString = new DynamicLocalizedString(stopDriveContext, Ui.LocalizationStrings.Category_Interactable);
            forwardContextDLString = new DynamicLocalizedString(forwardContext, Ui.LocalizationStrings.Category_Interactable);
            backContextDLString = new DynamicLocalizedString(backContext, Ui.LocalizationStrings.Category_Interactable);
            useLightDLString = new DynamicLocalizedString(lightContext, Ui.LocalizationStrings.Category_Interactable);
            brokeContextDLString = new DynamicLocalizedString(brokeContext, Ui.LocalizationStrings.Category_Interactable);

            SetupWheels();
            SaveRotate();

            light.SetActive(false);

            DisableOutline(false);

            // The break countdown starts at 120 seconds of total driving.
            currentBrokeTimer = BROKE_TIME;
            panicSource = GetComponentInChildren<PanicSource>();
            // The panic source stays inactive until someone is riding.
            panicSource.isActive = false;
        }

        /// <summary>
        /// Called every physics step while the bike is used. When the time runs out, the bike is
        /// marked broken, so StartDrive refuses it from then on. If StopDrive finds no free exit it
        /// returns early and used stays true, so this path keeps trying every step until the rider
        /// can get off.
        /// </summary>
        private void BrokeTimer()
        {
            if (used == true)
            {
                if (currentBrokeTimer > 0f)
                {
                    currentBrokeTimer -= Time.deltaTime;
                }
                else
                {
                    isBroke = true;
                    owner.hud.Say(brokeContextDLString.Value);
                    StopDrive(null, null);
                }
            }
        }
        /// <summary>
        /// Trigger hits are handled only while a ride is subscribed. Players and objects that have
        /// no actor or no health are ignored.
        /// </summary>
        private void OnTrigger(GameObject other)
        {
            if (EpisodeController.instance.characters.IsPlayer(other.gameObject))
            {
                return;
            }
            var otherActor = EpisodeControllerCharacters.GetActor(other.gameObject);
            if (otherActor == null)
            {
                return;
            }
            var otherCharacterHealth = otherActor.health;
            if (otherCharacterHealth == null)
            {
                return;
            }

            // Only victims not yet tagged DEAD count towards the kill message. Damage and the
            // achievement apply either way.
            if (!other.gameObject.HasTag("DEAD"))
            {
                Messenger.episode.Publish(new KillDriveMessage(1));
            }
            otherCharacterHealth.ReceiveNonLethalDamage(damage, string.Empty);
            // A 100-point physical hit follows the non-lethal damage.
            otherCharacterHealth.ReceiveDamage(100f, DamageType.PHYSICAL, true, string.Empty);

            if (AchievementController.Instance != null)
            {
                AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.KillBike);
            }
        }
        /// <summary>
        /// Expects wheelMeshes to hold at least as many entries as wheelCols, pairing them by
        /// index.
        /// </summary>
        private void SetupWheels()
        {
            wheelsData = new WheelData[wheelCols.Length];
            for(int i = 0; i < wheelCols.Length; ++i)
            {
                wheelsData[i] = new WheelData();
                wheelsData[i].col = wheelCols[i];
                wheelsData[i].wheelTransform = wheelMeshes[i].transform;
                wheelsData[i].wheelStartPos = wheelCols[i].transform.localPosition;
            }
        }

        /// <summary>
        /// Records three fork rotations: neutral, and turned by 50 degrees each way about the
        /// fork's local up axis. The fork is reset to neutral after each sample. DrivingWheels
        /// flips the sign; when it is false, rotateLeft is +50 degrees and rotateRight is -50
        /// degrees.
        /// </summary>
        private void SaveRotate()
        {
            int angle = !DrivingWheels ? 50 : -50;
            rotateNormal = fork.transform.localRotation;
            fork.Rotate(Vector3.up, angle, Space.Self);
            rotateLeft = fork.transform.localRotation;
            fork.transform.localRotation = rotateNormal;
            fork.Rotate(Vector3.up, -angle, Space.Self);
            rotateRight = fork.transform.localRotation;
            fork.transform.localRotation = rotateNormal;
        }

        /// <summary>
        /// Passing true stops the interactable outline from showing while the bike is driven.
        /// </summary>
        private void DisableOutline(bool value)
        {
            io.ignoreShowOutline = value;
        }

        public void ShowStopLight(bool value)
        {
            for (int i = 0; i < stopLight.Length; ++i)
            {
                stopLight[i].SetActive(value);
            }
        }
        /// <summary>
        /// Returns an empty list for anyone other than the current owner, and also when the
        /// Explodable says it cannot explode. Otherwise it offers start or stop depending on used.
        /// </summary>
        IEnumerable<Interaction> InteractionSource.GetInteractions(CharacterBase user)
        {
            var buf = new List<Interaction>();
            var ownerActor = EpisodeController.instance.characters.GetPlayerCharacter(user.gameObject);
            if (owner != null && user != owner)
            {
                return buf;
            }
            if (explodable != null && !explodable.canExplode)
            {
                return buf;
            }
            if (!used)
            {
                buf.Add(new GenericInteraction(startContextDLString.Value, InteractionType.PICK_UP,
                io,
                StartDrive));
            }
            else
            {
                buf.Add(new GenericInteraction(stopContextDLString.Value, InteractionType.PICK_UP,
                io,
                StopDrive));
                // The forward and back entries have empty callbacks and act only as prompts. The
                // real input is read in Update. The joystick prompts use the skill and aim types,
                // in line with Update reading GetAcselerationFront and GetAim for non-keyboard
                // controllers.
                if (AppController.instance.input.GetActiveController(owner.playerID).type == Rewired.ControllerType.Joystick)
                {
                    buf.Add(new GenericInteraction(forwardContextDLString.Value, InteractionType.USE_SKILL,
                    io,
                    (a, b) => { }));
                    buf.Add(new GenericInteraction(backContextDLString.Value, InteractionType.AIM,
                    io,
                    (a, b) => { }));
                }
                else
                {
                    buf.Add(new GenericInteraction(forwardContextDLString.Value, InteractionType.ACCELERATE,
                    io,
                    (a, b) => { }));
                    buf.Add(new GenericInteraction(backContextDLString.Value, InteractionType.BRAKE,
                    io,
                    (a, b) => { }));
                }
            }
            return buf;

        }

        private void ShowLightCallBack(GameObject activator, Interaction interaction)
        {
            light.SetActive(!light.activeSelf);
        }

        private void ShowLight(bool value)
        {
            light.SetActive(value);
        }

        /// <summary>
        /// Used as the explosion listener. It also unfreezes the rigidbody's rotation.
        /// </summary>
        public void GetPlayerOff()
        {
            StopDrive(null, null);
            rigidBody.freezeRotation = false;
        }

        /// <summary>
        /// Returns the local position of the first entrance whose 1-unit sphere overlaps no
        /// collider on the masked layers. Vector3.zero means every entrance is blocked. StopDrive
        /// uses that to stay mounted, so an entrance placed exactly at the local origin could never
        /// be chosen.
        /// </summary>
        private Vector3 EntrancePos()
        {
            LayerMask mask = (1 << 0) + (1 << 10) + (1 << 14) + (1 << 15) + (1 << 19);
            foreach (Transform ent in enterancesList)
            {
                Collider[] count = new Collider[50];
                Physics.OverlapSphereNonAlloc(ent.position, 1f, count, mask);
                bool emptySpot = false;
                // The flag becomes true as soon as any overlap slot is filled, which means the
                // spot is occupied.
                for (int i = 0; i < count.Length; ++i)
                {
                    if (count[i] == null)
                    {
                        continue;
                    }
                    emptySpot = true;
                    break;
                }
                if (!emptySpot)
                {
                    return ent.localPosition;
                }
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Mounting runs the physics-related changes before a WaitForFixedUpdate, so the collider
        /// is off and interpolation is cleared before the player is parented to the bike.
        /// Dismounting reverses this, with the rigidbody and collider restored after one physics
        /// step.
        /// </summary>
        private IEnumerator ChildPlayer(bool child, PlayerCharacter player)
        {
            if (child)
            {
                ChangeLayer("Vehicle");
                foreach (GameObject model in driverModel)
                {
                    model.SetActive(true);
                }
                player.GetComponent<Collider>().enabled = false;
                player.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                player.animations.anim.GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForFixedUpdate();
                player.transform.parent = this.transform;
                // The rider sits at a fixed offset in the bike's local space while the driver
                // model stands in for the hidden player mesh.
                player.transform.localPosition = new Vector3(0, -2.5f, 0.7f);
                player.movement.Pause();
                player.input.UpdateState();
                player.animations.isDriving = true;
            }
            else
            {
                foreach (GameObject model in driverModel)
                {
                    model.SetActive(false);
                }
                // entPos is applied while the player is still a child of the bike, so it is read
                // in the bike's space. Unparenting afterwards keeps the resulting world position.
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
        /// Takes null arguments when called from code. The vibration is stopped even if the method
        /// then returns because no exit is free.
        /// </summary>
        public void StopDrive(GameObject activator, Interaction interaction)
        {
            if (used == false)
            {
                return;
            }

            AppController.instance.input.StopVibration(owner.playerID);
            entPos = EntrancePos();
            if (entPos == Vector3.zero)
            {
                return;
            }

            used = false;
            ShowLight(false);
            // The coroutine gets the owner as an argument, so clearing owner on the next line does
            // not affect the dismount.
            StartCoroutine(ChildPlayer(false, owner));
            owner = null;
            explodable.OnExplodeEvents.Remove(onExp);
            ShowStopLight(false);
            DisableOutline(false);
            AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
            AppController.instance.audio.PlayOneShot(AudioSample.Bike_Stop, gameObject);
            bikeState = BikeStateE.None;
            _isEngineSound = false;
            // A bike that is burning when the rider gets off explodes after one second.
            if (flamable.GetBurning()) {
                StartCoroutine(ExplodeBecouseOfFire());
            }
            // Full brake and no motor hold the parked bike in place.
            AddBrakeTorque(1000);
            AddMotorTorque(0f);
            triggerListener.UnSubscrive(OnTrigger);
            panicSource.isActive = false;
        }

        private IEnumerator ExplodeBecouseOfFire() {
            yield return new WaitForSeconds(1f);
            explodable.ExplodeIfPossible();
        }

        /// <summary>
        /// The broke message is also shown when the activator is not the Darius character type. In
        /// both cases owner is cleared again.
        /// </summary>
        public void StartDrive(GameObject activator, Interaction interaction)
        {
            owner = activator.GetComponent<PlayerCharacter>();
            if (isBroke || owner.CharacterType != EpisodeController.CharacterTypeE.Darius)
            {
                owner.hud.Say(brokeContextDLString.Value);
                owner = null;
                return;
            }
            AppController.instance.input.StartVibration(owner.playerID, 0.1f, 0.1f);
            used = true;
            ShowLight(true);
            var itemsToRemove = GetComponentsInChildren<ItemHighlight>();
            foreach(var h in itemsToRemove)
            {
                h.Disable();
            }
            // The explosion listener is added only while someone is riding, and StopDrive removes
            // it.
            explodable.OnExplodeEvents.Add(onExp);
            StartCoroutine(ChildPlayer(true, owner));
            DisableOutline(true);
            StartCoroutine(SoundDelay());
            triggerListener.Subscrive(OnTrigger);
            panicSource.isActive = true;
        }

        /// <summary>
        /// Plays the start sample, then switches to the idle loop after one second, but only if the
        /// rider has not already got off.
        /// </summary>
        private IEnumerator SoundDelay()
        {
            AppController.instance.audio.PlayOneShot(AudioSample.Bike_Start, gameObject);
            bikeState = BikeStateE.Start;
            yield return new WaitForSeconds(1f);
            if (used)
            {
                AppController.instance.audio.Play(gameObject, AudioSample.Bike_Idle, true);
                bikeState = BikeStateE.Idle;
            }
        }

        /// <summary>
        /// Moves the body and every wheel collider to the named layer. Vehicle is used while
        /// driving and DynamicObjects after dismounting.
        /// </summary>
        private void ChangeLayer(string name)
        {
            int mask = LayerMask.NameToLayer(name);
            this.gameObject.layer = mask;
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].gameObject.layer = mask;
            }
        }

        /// <summary>
        /// Spins each mesh by rpm/60*360 degrees per second times the frame time. At 120 rpm, for
        /// example, that is 720 degrees per second, or 14.4 degrees over a 0.02 s step.
        /// </summary>
        public void UpdateWheels()
        {
            float delta = 0;
            for (int i = 0; i < wheelMeshes.Length; ++i)
            {
                wheelMeshes[i].transform.Rotate(wheelCols[i].rpm / 60 * 360 * Time.deltaTime, 0, 0);
                foreach(var wheel in wheelsData)
                {
                    if (flamable.GetBurning())
                    {
                        Debug.Log("BURNING");
                        tireDrawer.BeginLineDecal(DecalFXObj.DecalE.BurningOil);
                    }
                    WheelHit hit;
                    Vector3 localPos = wheel.wheelTransform.localPosition;
                    if (wheel.col.GetGroundHit(out hit))
                    {
                       // This is the height of the wheel centre above the contact point, measured
                       // along the bike's up axis, minus the radius. With the centre 0.5 above the
                       // contact and a radius of 0.4, the mesh drops by 0.1 so it touches the
                       // ground.
                       localPos.y -= Vector3.Dot(wheel.wheelTransform.position - hit.point, transform.up) - wheel.col.radius;
                    }
                    else
                    {
                       // With no ground contact the mesh returns to its starting height, because
                       // delta stays 0.
                       localPos.y = wheel.wheelStartPos.y - delta;
                    }
                    wheel.wheelTransform.localPosition = localPos;
                }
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
        /// Returns the absolute value of the mean rpm. Wheels at 100 and 80 rpm give 90, and -100
        /// and -80 also give 90, so the result ignores direction.
        /// </summary>
        private float GetSmoothRPM()
        {
            float value = 0f;
            for (int i = 0; i < wheelCols.Length; i++)
            {
                value += wheelCols[i].rpm;
            }
            return Mathf.Abs(value / wheelCols.Length);
        }

        private void AddBrakeTorque(float value)
        {
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].brakeTorque = value;
            }
        }

        public void Update()
        {
            if(used == false)
            {
                return;
            }
            // Looks the owner up again by player ID each frame and skips the frame if the
            // character or its input is missing.
            var ownerActor = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID);
            if (ownerActor == null)
            {
                return;
            }
            var pinput = ownerActor.input;
            if(pinput == null)
            {
                return;
            }

            float accel = 0f;
            float steer = 0f;

            // The keyboard uses the analogue vertical axis. Other controllers use two buttons that
            // map to a fixed +1 or -1.
            if (AppController.instance.input.GetActiveController(owner.playerID).type == Rewired.ControllerType.Keyboard)
            {
                accel = pinput.GetVerticalAxis();
            }
            else
            {
                accel = 0f;
				if (pinput.GetAcselerationFront())
                {
                    accel = 1f;
                }
                else if (pinput.GetAim())
                {
                    accel = -1f;
                }
            }

            steer = pinput.GetHorizontalAxis();
            Vector3 pos = transform.forward;
            // Steering and acceleration are passed through the player screen-position check, and
            // its x and y values replace them.
            var cValid = PlayerCharacterMovement.ValidPlayerPosInScreen(owner.playerID, steer, accel, transform.forward);
            steer = cValid.x;
            accel = cValid.y;

            float speed = GetSmoothRPM();

            // speed is a wheel rpm, so maxSpeed 60 caps forward drive at 60 rpm average. Above the
            // cap the brake is applied, and the motor torque stays at its last value.
            if (accel > 0.1f)
            {
                bikeState = BikeStateE.Acceleration;
                if (speed < maxSpeed)
                {
                    AddBrakeTorque(0f);
                    AddMotorTorque(1000f);
                }
                else
                {
                    AddBrakeTorque(1000f);
                }
                ShowStopLight(false);
                drawTire = false;

            }
            else if (accel < -0.1f)
            {
                bikeState = BikeStateE.Revers;

                // Reverse is capped at 20 percent of maxSpeed, which is 12 rpm with the default
                // value.
                if (speed < maxSpeed * 0.2f)
                {
                    AddBrakeTorque(0f);
                    AddMotorTorque(-1000);
                }
                else
                {
                    AddBrakeTorque(1000f);
                }
                ShowStopLight(false);

            }
            else
            {
                // The outer else also catches accel of exactly 0.1 or -0.1. The inner strict check
                // then fails, so the bike brakes without showing the stop light or switching to
                // Idle.
                if (accel < 0.1f && accel > -0.1f)
                {
                    ShowStopLight(true);
                    bikeState = BikeStateE.Idle;
                }
                AddBrakeTorque(1000f);
                AddMotorTorque(0f);
                // Tire marks are drawn while braking in neutral. Reversing leaves drawTire as it
                // was.
                drawTire = true;
            }

            // bikeState is set back to Acceleration earlier in every accelerating frame, so the
            // countdown keeps running. After 3 seconds of continuous throttle the state becomes
            // MaxAcceler every frame.
            if (bikeState == BikeStateE.Acceleration)
            {
                timeAcc -= Time.deltaTime;
                if (timeAcc < 0)
                {
                    bikeState = BikeStateE.MaxAcceler;
                }
            }
            else
            {
                timeAcc = 3f;
            }

            // Each loop that does not match the current state is stopped. Further down, the
            // matching loop is started only on the frame the state changes.
            if (bikeState != BikeStateE.Idle)
            {
                AppController.instance.audio.Stop(gameObject, AudioSample.Bike_Idle, FMOD.Studio.STOP_MODE.IMMEDIATE);
            }
            if (bikeState != BikeStateE.MaxAcceler)
            {
                AppController.instance.audio.Stop(gameObject, AudioSample.Bike_AccelerationMax, FMOD.Studio.STOP_MODE.IMMEDIATE);
            }
            if (bikeState != BikeStateE.Acceleration)
            {
                AppController.instance.audio.Stop(gameObject, AudioSample.Bike_Acceleration, FMOD.Studio.STOP_MODE.IMMEDIATE);
            }
            if (bikeState != BikeStateE.Revers)
            {
                AppController.instance.audio.Stop(gameObject, AudioSample.Bike_AccelerationReverse, FMOD.Studio.STOP_MODE.IMMEDIATE);
            }
            if (bikeState == BikeStateE.Acceleration && prevState != BikeStateE.Acceleration)
            {
                AppController.instance.audio.Play(gameObject, AudioSample.Bike_Acceleration, true);
            }
            else if (bikeState == BikeStateE.MaxAcceler && prevState != BikeStateE.MaxAcceler)
            {

                AppController.instance.audio.Play(gameObject, AudioSample.Bike_AccelerationMax, true);
            }
            else if (bikeState == BikeStateE.Revers && prevState != BikeStateE.Revers) {

                AppController.instance.audio.Play(gameObject, AudioSample.Bike_AccelerationReverse, true);
            }
            else if (bikeState == BikeStateE.Idle && prevState != BikeStateE.Idle)
            {
                AppController.instance.audio.Play(gameObject, AudioSample.Bike_Idle, true);
            }

            prevState = bikeState;

            float forkLerp = 3f;
            // The steer angle is 52 degrees, with its sign flipped by DrivingWheels like the fork
            // rotations in SaveRotate. Only the first wheel collider is steered.
            int dir = !DrivingWheels ? 52 : -52;
            if (steer < -0.01f)
            {
                // Lerping by deltaTime*3 covers a share of the remaining gap each frame. At 60 fps
                // that is about 5 percent, which gives a gradual turn.
                wheelCols[0].steerAngle = Mathf.Lerp(wheelCols[0].steerAngle, -dir, Time.deltaTime * forkLerp);
                fork.localRotation = Quaternion.Lerp(fork.localRotation, rotateRight, Time.deltaTime * forkLerp);
            }
            else if (steer > 0.01f)
            {
                wheelCols[0].steerAngle = Mathf.Lerp(wheelCols[0].steerAngle, dir, Time.deltaTime * forkLerp);
                fork.localRotation = Quaternion.Lerp(fork.localRotation, rotateLeft, Time.deltaTime * forkLerp);
            }
            else
            {
                wheelCols[0].steerAngle = Mathf.Lerp(wheelCols[0].steerAngle, 0f, Time.deltaTime * forkLerp);
                fork.localRotation = Quaternion.Lerp(fork.localRotation, rotateNormal, Time.deltaTime * forkLerp);
            }

            if (drawTire == true)
            {
                tireDrawer.BeginLineDecal(DecalFXObj.DecalE.Tire);
            }
            else
            {
                tireDrawer.StopLineDecal();
            }
        }

        public void FixedUpdate()
        {
            if (used == false)
            {
                return;
            }
            // Wheel meshes and the break timer run here, so they advance once per physics step.
            UpdateWheels();
            BrokeTimer();

            var rot = transform.eulerAngles;
            // A Z angle of 360 degrees is the same as 0, so the bike's roll is cleared every
            // physics step and it cannot tip over sideways.
            rot.z = 360;
            transform.eulerAngles = rot;
        }

    }

}
