/*
 * Tilts a UI element around its Y axis against the default player's sideways velocity, moving 10%
 * of the way toward the target each frame.
 */
using UnityEngine;

namespace Ui.Ingame.Misc
{
    public class UiElementRotator : MonoBehaviour
    {
        private PlayerCharacter pc;
        public float originalAngle = 0;
        public float angularIntertionAmount = 5;
        public float angularIntertionMax = 5;
        
        public void LateUpdate()
        {
            if (pc == null) pc = EpisodeController.instance.characters.GetPlayerCharacterDefault();
            
            var velocity = pc.movementDriver.GetVelocity();
            // Example: an x velocity of 2 with an amount of 5 gives -10, which the default max
            // clamps to -5.
            var target = Mathf.Clamp(-velocity.x * angularIntertionAmount, -angularIntertionMax, angularIntertionMax);

            transform.rotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(transform.localRotation.eulerAngles.x , originalAngle+target, transform.localRotation.eulerAngles.z)  , 0.1f);
        }
    }
}
