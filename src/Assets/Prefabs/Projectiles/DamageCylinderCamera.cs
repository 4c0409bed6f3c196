/*
 * Drives a beam that shows an aim line, grows to full size, and deals lethal damage to anything on
 * the damage layers along its axis. Callers move it through phases with SetPhase. FixedUpdate
 * advances Aiming to TurningOn after 1.2 seconds. DOTween completion callbacks finish TurningOn as
 * On and TurningOff as Off by writing the phase directly. While TurningOn or On, each physics step
 * raycasts along local up to deal damage and to find a surface for the collision particles.
 */
using UnityEngine;
using DG.Tweening;

public class DamageCylinderCamera : MonoBehaviour
{
    public LayerMask LayerToDamage;
    public LayerMask LayerEnvParticles;
    public ParticleSystem CollisionEmmiter;
    public PhaseE CurrentPhase;
    public LineRenderer AimLineRenderer;
    public float AimTime = 0;

    /// <summary>
    /// No is the first member and so the default of CurrentPhase, which lets Init's switch to Off
    /// get past the same-phase check.
    /// </summary>
    public enum PhaseE
    {
        No,

        Off,
        Aiming,
        TurningOn,
        On,
        TurningOff
    }

    public Vector3 MaxScale = new Vector3(0.47f, 15.5f, 0.47f);

    private bool skipaimPhase = false;

    public void Init()
    {
        SetPhase(PhaseE.Off);
    }

    public void SetPhase(PhaseE phase)
    {
        if(phase == CurrentPhase)
        {
            return;
        }

        CurrentPhase = phase;

        if(phase == PhaseE.Aiming)
        {
            skipaimPhase = true;
        }

        if(phase == PhaseE.Off)
        {
            transform.localScale = Vector3.zero;
            skipaimPhase = false;
            AimLineRenderer.gameObject.SetActive(false);
            CollisionEmmiter.Stop();
            return;
        }

        if (phase == PhaseE.TurningOn)
        {
            // Killing running tweens first stops an earlier scale tween and its completion
            // callback from overwriting the new phase.
            transform.DOKill();

            AimLineRenderer.gameObject.SetActive(false);
            transform.DOScale(MaxScale, 0.1f).OnComplete(() => { CurrentPhase = PhaseE.On; });

            return;
        }

        if (phase == PhaseE.TurningOff)
        {
            transform.DOKill();

            skipaimPhase = false;
            AimLineRenderer.gameObject.SetActive(false);
            CollisionEmmiter.Stop();
            transform.DOScale(new Vector3(0,0,0), 0.1f).OnComplete(() => { CurrentPhase = PhaseE.Off; });

            return;
        }
    }

    private void FixedUpdate()
    {
        AimLineRenderer.SetPosition(0, transform.position);
        // The aim line runs along local up for three times the full beam height, 15.5 * 3 = 46.5
        // units with the default MaxScale.
        AimLineRenderer.SetPosition(1, transform.position + transform.up * (MaxScale.y * 3));

        if (CurrentPhase == PhaseE.Aiming)
        {
            AimLineRenderer.gameObject.SetActive(true);

            AimTime += Time.deltaTime;

            if(AimTime > 1.2f)
            {
                SetPhase(PhaseE.TurningOn);
                AimTime = 0;
            }
        }

        if (CurrentPhase == PhaseE.On || CurrentPhase == PhaseE.TurningOn)
        {
            Ray r = new Ray(gameObject.transform.position, transform.up);

            // Every CharacterHealth hit within 100 units takes 10000 physical damage each step,
            // including during the 0.1 s grow.
            RaycastHit[] hits = Physics.RaycastAll(r, 100.0f, LayerToDamage);

            foreach (RaycastHit hit in hits)
            {
                CharacterHealth health = hit.transform.GetComponent<CharacterHealth>();

                if (health != null)
                {
                    health.ReceiveDamage(10000.0f, DamageType.PHYSICAL, false, string.Empty);
                }
            }

            r = new Ray(gameObject.transform.position, transform.up);

            RaycastHit hit2;

            // The return value is ignored; hit2.transform stays null on a miss, which the check
            // below relies on.
            Physics.Raycast(r, out hit2, 200.0f, LayerEnvParticles);

            if (hit2.transform != null)
            {
                CollisionEmmiter.transform.position = hit2.point;

                if(!CollisionEmmiter.isPlaying)
                {
                    CollisionEmmiter.Play();
                }
            }
        }
    }
}
