/*
 * A sawblade that rises out of the floor while turning to face the first player, then drives
 * forward and breaks apart. It deals lethal damage to any character its box overlaps, and it also
 * breaks apart when its lifetime runs out. FixedUpdate runs the phase logic each physics step.
 * SetPhase(Dying) disables damage and frees the pieces before a countdown destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Interactables.Traps.DamageTriggers;
using Assets.Scripts.Audio;
using XftWeapon;

public class VinylDamageDisk : MonoBehaviour
{
    public GameObject VinylObject;

    public ParticleSystem SparksEm;
    public Drawer LineDrawer;
    public BoxCollider DamageCollider;

    public GameObject ArkEffectObj;

    public LayerMask LayerstoDamage;

    public PhaseE CurrPhase = PhaseE.Appearing;

    public float RotateSpeed = 1;

    public float MoveSpeed = 1.85f;

    public enum PhaseE
    {
        Appearing,
        Moving,
        Dying
    }

    public List<Rigidbody> PiecesList = new List<Rigidbody>();

    public float LiveTime = 1;

    public float SelfDestructTime = 1;

    void Start()
    {
        SparksEm.Play();
    }

    public void SetPhase(PhaseE phase)
    {
        if(CurrPhase == phase)
        {
            return;
        }

        CurrPhase = phase;

        if(CurrPhase == PhaseE.Dying)
        {
            DamageCollider.enabled = false;
            SparksEm.Stop(true);

            ArkEffectObj.SetActive(false);

            // Pieces stop being kinematic and are pushed outward with an impulse of four times
            // their offset from the disk centre, so pieces farther out fly harder.
            foreach (Rigidbody rb in PiecesList)
            {
                rb.isKinematic = false;
                rb.AddForce((rb.transform.position - transform.position) * 4, ForceMode.Impulse);
            }

            LineDrawer.AutoDrawMode = false;
        }
    }

    private Vector3 _currSpeed = Vector3.zero;

    private void FixedUpdate()
    {
        if(CurrPhase == PhaseE.Appearing || CurrPhase == PhaseE.Moving)
        {
            VinylObject.transform.Rotate(0, 0, RotateSpeed * Time.deltaTime);
        }

        if(CurrPhase == PhaseE.Appearing)
        {
            AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Saw_Idle, true);

            PlayerCharacter player = EpisodeController.instance.characters.GetPlayerCharacter(0);

            if(player != null)
            {
                gameObject.transform.LookAt(player.transform, Vector3.zero);
                // Zeroing z after LookAt keeps the disk upright while it turns toward the player.
                gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, 0);
            }

            // Rises at 3 units per second; from -2.24 it reaches y = 0 in about 0.75 s.
            if (transform.position.y < 0) { transform.Translate(0, Time.deltaTime * 3, 0, Space.World); }
            else { SetPhase(PhaseE.Moving); }
        }

        // This check comes before the Moving block, so the Dying countdown starts in the step
        // after the phase changes.
        if(CurrPhase == PhaseE.Dying)
        {
            SelfDestructTime -= Time.deltaTime;

            if(SelfDestructTime <= 0)
            {
                Destroy(gameObject);
            }
        }

        if (CurrPhase == PhaseE.Moving)
        {
            if(_currSpeed.magnitude < MoveSpeed)
            {
                // Gains 0.95 per second along forward until it reaches MoveSpeed; with 1.85 that
                // takes about 1.95 s.
                _currSpeed += Vector3.forward * Time.deltaTime * 0.95f;
            }

            LiveTime -= Time.deltaTime;

            if (LiveTime <= 0)
            {
                SetPhase(PhaseE.Dying);
                AppController.instance.audio.Stop(gameObject, AudioBank.AudioSample.Saw_Idle, FMOD.Studio.STOP_MODE.IMMEDIATE);
            }

            // Translate works in local space and _currSpeed is not scaled by time, so this is the
            // distance moved in each physics step.
            transform.transform.Translate(_currSpeed);
        }

        if (CurrPhase == PhaseE.Moving)
        {
            // Half the collider's size gives the half-extents of the damage box, which uses the
            // collider's own rotation.
            Collider[] colls = Physics.OverlapBox(DamageCollider.transform.position, DamageCollider.size * 0.5f, DamageCollider.transform.rotation, LayerstoDamage);

            foreach (Collider c in colls)
            {
                CharacterHealth health = c.transform.GetComponent<CharacterHealth>();

                if (health != null)
                {
                    health.ReceiveDamage(10000.0f, DamageType.PHYSICAL, false, string.Empty);
                    // The first character hit ends the disk; later calls in this loop return
                    // early, but the remaining colliders still take damage.
                    SetPhase(PhaseE.Dying);
                    AppController.instance.audio.Stop(gameObject, AudioBank.AudioSample.Saw_Idle, FMOD.Studio.STOP_MODE.IMMEDIATE);
                }
            }
        }
    }
}
