/*
 * Eases a background camera container toward a target position every frame, and switches the
 * background and its camera on or off together.
 */
using UnityEngine;

namespace Ui
{
    public class MenuCamerasController : MonoBehaviour
    {
        public Transform backgroundCameraContainer;
        public GameObject backgroundGo;
        private Vector3 backgroundPosition;

        public void Update()
        {
            // Moves 3% of the remaining distance per frame, so 100 units away becomes 97, then
            // 94.09; the speed depends on frame rate, and the target is Vector3.zero until
            // SetBackgroundPosition is called.
            backgroundCameraContainer.position =  Vector3.Lerp(backgroundCameraContainer.position, backgroundPosition, .03f);
            
        }

        public void SetBackgroundPosition(Vector3 backgroundPosition)
        {
            this.backgroundPosition = backgroundPosition;
        }

        public void SetBackgroundCameraActive(bool active)
        {
            backgroundGo.SetActive(active);
            backgroundCameraContainer.gameObject.SetActive(active);
           
        }
    }
}
