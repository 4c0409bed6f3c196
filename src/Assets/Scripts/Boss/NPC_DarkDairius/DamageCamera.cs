/*
 * Drives a boss laser camera through a timed phase cycle and, separately, slides it along a rail
 * on the x axis. Cooldown counts down a random time, then switches to StartAttack. StartAttack
 * aims the DamageCylinderCamera and loops an idle sound for a random attack duration, then returns
 * to Cooldown. Damage reported by the ScriptedDamageReciever switches to Broken, turns the
 * cylinder off and waits an extended time before Cooldown resumes. While PerformingMove is set and
 * the camera is not broken, it speeds up along the rail, reverses at RailBorders and halts when a
 * player-layer collider lies ahead.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class DamageCamera : MonoBehaviour
{
    public DamageCylinderCamera DamageCylinderCameraComp;

    public LayerMask PlayerLayer;
    public BoxCollider BodyCollider;
    
    /// <summary>
    /// x and y are the minimum and maximum seconds passed to Random.Range.
    /// </summary>
    public Vector2 AttackDuration = new Vector2(10, 20);
    public float MoveSpeed = 12;
    /// <summary>
    /// Minimum and maximum cooldown seconds; also the base of the Broken wait.
    /// </summary>
    public Vector2 CooldwonSpeed = new Vector2(10, 20);
    public bool PerformingMove;
    /// <summary>
    /// x is the left limit and y the right limit on world x, where the movement direction flips.
    /// </summary>
    public Vector2 RailBorders = Vector2.zero;

    private float _attackDurationCurr;
    private float _speedCurr;
    private float _cooldownCurr;
    
    public ScriptedDamageReciever ScriptedReciever;
    
    public PhaseE CurrPhase = PhaseE.Off;
    public bool IsBroken;

    public MoveDirectionE CurrMoveDirection = MoveDirectionE.Left;
    
    void Start()
    {
        DamageCylinderCameraComp.Init();;
                
        RerollAttackDuration();
        RerollCooldown();
        _speedCurr = 0;
        // Starting in Cooldown means the first attack waits one rolled cooldown.
        CurrPhase = PhaseE.Cooldown;
        ScriptedReciever.Init(RecieveDamage);
    }

    private void RecieveDamage()
    {
        // IsBroken makes further hits while broken do nothing.
        if(!IsBroken)
        {
            AppController.instance.audio.Stop(this.gameObject, AudioBank.AudioSample.Laser_Idle);
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Camera_Broke, this.gameObject);
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Laser_End, this.gameObject);
            IsBroken = true;
            RerollCooldown();
            // Broken lasts a rolled cooldown plus 20 seconds; with the defaults of 10 to 20 that
            // is 30 to 40 seconds, and the sparks emit for that same time.
            _cooldownCurr += 20;
            EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ShokerSparks, this.gameObject.transform.position + new Vector3(0,2.5f,0), _cooldownCurr);

            DamageCylinderCameraComp.SetPhase(DamageCylinderCamera.PhaseE.TurningOff);
            CurrPhase = PhaseE.Broken;
        }
    }

    private void RerollAttackDuration()
    {
        _attackDurationCurr = Random.Range(AttackDuration.x, AttackDuration.y);
    }
    
    private void RerollCooldown()
    {
        _cooldownCurr = Random.Range(CooldwonSpeed.x, CooldwonSpeed.y);
    }
    
    void Update()
    {
        if(CurrPhase == PhaseE.Cooldown)
        {
            _cooldownCurr -= Time.deltaTime;
            // Turning off is requested only from On, so a cylinder already turning off is left
            // alone.
            if(DamageCylinderCameraComp.CurrentPhase == DamageCylinderCamera.PhaseE.On)
                DamageCylinderCameraComp.SetPhase(DamageCylinderCamera.PhaseE.TurningOff);
            if(_cooldownCurr <= 0)
            {
                CurrPhase = PhaseE.StartAttack;
                AppController.instance.audio.Play(this.gameObject, AudioBank.AudioSample.Laser_Idle, true);
                RerollAttackDuration();
            }
        }
        else if(CurrPhase == PhaseE.StartAttack)
        {
            _attackDurationCurr -= Time.deltaTime;
            // Aiming is requested only once the cylinder reports Off, so a cylinder still turning
            // off from the last cooldown delays the aim.
            if(DamageCylinderCameraComp.CurrentPhase == DamageCylinderCamera.PhaseE.Off)
                DamageCylinderCameraComp.SetPhase(DamageCylinderCamera.PhaseE.Aiming);
            if(_attackDurationCurr <= 0)
            {
                RerollCooldown();
                AppController.instance.audio.Stop(this.gameObject, AudioBank.AudioSample.Laser_Idle);
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Laser_End, this.gameObject);
                CurrPhase = PhaseE.Cooldown;
            }
        }
        else if(CurrPhase == PhaseE.Broken)
        {
            _cooldownCurr -= Time.deltaTime;
            if(_cooldownCurr <= 0)
            {
                CurrPhase = PhaseE.Cooldown;
                IsBroken = false;
                RerollCooldown();
                // Speed resets so movement after repair ramps up from zero.
                _speedCurr = 0;
            }
        }
        
        bool canMove = true;
        if(PerformingMove && CurrPhase != PhaseE.Broken)
        {
            // Speed grows by 0.5 per second of movement up to MoveSpeed; with the default of 12
            // that takes 24 seconds.
            _speedCurr += Time.deltaTime * 0.5f;
            _speedCurr = Mathf.Clamp(_speedCurr, 0, MoveSpeed);
            // OverlapBox takes half extents, so passing BodyCollider.size checks a box twice the
            // collider's dimensions, centred on this transform.
            Collider[] cols = Physics.OverlapBox(transform.position, BodyCollider.size, transform.rotation, PlayerLayer);
            foreach(Collider col in cols)
            {
                // A player on the side the camera is heading toward halts it and zeroes its speed,
                // so it accelerates again once clear; a player behind it has no effect.
                if(col.transform.position.x < this.transform.position.x && CurrMoveDirection == MoveDirectionE.Left)
                {
                    canMove = false;
                    _speedCurr = 0;
                }
                else if(col.transform.position.x > this.transform.position.x && CurrMoveDirection == MoveDirectionE.Right)
                {
                    canMove = false;
                    _speedCurr = 0;
                }
            }
            
            // Both direction blocks can run in one frame: crossing the right border flips the
            // direction, and the left block then moves the camera back in the same frame.
            if(canMove && CurrMoveDirection == MoveDirectionE.Right)
            {
                transform.Translate(transform.right * _speedCurr * Time.deltaTime, Space.World);
                if(this.transform.position.x >= RailBorders.y)
                {
                    CurrMoveDirection = MoveDirectionE.Left;
                }
            }

            if(canMove && CurrMoveDirection == MoveDirectionE.Left)
            {
                transform.Translate(-transform.right * _speedCurr * Time.deltaTime, Space.World);
                if(this.transform.position.x <= RailBorders.x)
                {
                    CurrMoveDirection = MoveDirectionE.Right;
                }
            }

            
        }
    }

    public enum MoveDirectionE
    {
        Left,
        Right
    }

    public enum PhaseE
    {
        Off,
        Cooldown,
        StartAttack,
        Broken
    }
}
