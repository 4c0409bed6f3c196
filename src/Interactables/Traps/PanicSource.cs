/*
 * Trigger volume that makes non-player actors panic: while active and while no default player
 * character exists, any entering actor whose AI sensors are active gets a panic event carrying
 * this object's position.
 */
using Assets.Scripts.Episode.Controllers.Characters;
using Interactables.Base.Interactions;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Interactables.Traps
{
    public class PanicSource : MonoBehaviour
    {
        public bool isActive = true;
        public void OnTriggerEnter(Collider other)
        {
            if (!isActive) return;

            if (EpisodeController.instance.characters.GetPlayerCharacterDefault() != null)
            {
                return;
            }

            if (EpisodeController.instance.characters != null && EpisodeController.instance.characters.IsPlayer(other.gameObject))
                return;
            Actor actor = EpisodeControllerCharacters.GetActor(other.gameObject);
            // Actors with inactive sensors ignore the panic source.
            if (actor != null && !actor.ai.sensorInactive)
            {
                actor.ai.SendPanicEvent(true, transform.position);
            }
        }
    }
}
