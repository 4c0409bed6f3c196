/*
 * Handles a clone's death. On the first frame its health is at or below zero, it plays a death
 * sound, leaves the controller's list and passes -0.1 as a damage amount to the linked health.
 * After that it stops its particles and sinks until it is removed from the game.
 */
using ActorEffects;
using System.Collections.Generic;
using UnityEngine;

public class NpcDarkDairius : MonoBehaviour
{
    public CharacterHealth HealthComp;
    public ParticleSystem DarkParticles;
    public Actor ActorComp;

    public CharacterHealth HallucinationRef;

    public NpcDarkDariusController DariusController;

    public bool IsAffectBoss = false;

    void Update()
    {
        if (HealthComp.currentHealth <= 0)
        {
            if(IsAffectBoss == false)
            {
                IsAffectBoss = true;

                AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.DarkDarius_Dead, gameObject);

                DariusController.SpawnedDarkDariusList.Remove(this);
                HallucinationRef.ReceiveDamage(-0.100f, DamageType.PIERCINGIMUNE_PHYSICAL, false, string.Empty);
            }

            if (DarkParticles.isPlaying == true)
            {
                DarkParticles.Stop();
            }
            // Sinks 0.075 units per second; from y = 0 it passes -1.3 after about 17 seconds.
            transform.Translate(0, -Time.deltaTime * 0.075f, 0);

            if (transform.position.y < -1.3f)
            {
                EpisodeController.instance.characters.RemoveFromGame(ActorComp, true);
            }
        }
    }
}
