/*
 * On collision with an object on a listed layer, alerts GameSoundManager listeners within
 * soundForce and plays a random clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnCollisionGameSoundEmmiter : MonoBehaviour
{

   public LayerMask layers;
   public List<AudioClip> sounds;
   public AudioSource audioSource;
   public float soundForce = 100;

	public void OnCollisionEnter(Collision col)
   {
      // Turns the layer index into a bit, so layer 8 gives 256, then tests it against layers.
      var colliderLayerMask = 1 << col.collider.gameObject.layer;
      if ((layers.value & colliderLayerMask) > 0)
      {
         GameSoundManager.instance.ProduceSound(gameObject, soundForce);
         MakeSound();
      }
   }

   public void OnDrawGizmosSelected()
   {
      Gizmos.color = Color.yellow;
      // The gizmo radius equals the hearing range passed to ProduceSound.
      Gizmos.DrawWireSphere(transform.position, soundForce);
   }

   private void MakeSound()
   {
      if (sounds.Count > 0)
      {
         audioSource.clip = sounds[Random.Range(0, sounds.Count)];
         audioSource.Play();
      }
   }
}
