/*
 * Keeps a UI element over a world point. Each UpdateWorldTransform call projects toFollow plus
 * worldOffset through the episode's current camera and places the rect there. Init caches the rect
 * and its parent and also runs lazily. The call does nothing until a target, an episode camera and
 * a RectTransform exist.
 */
using UnityEngine;

namespace Ui
{
    // A UI element that stands over a world transform: its anchored position follows the transform's screen point.
    public class UiFollowWorldTransformBase : MonoBehaviour
    {
        public Transform toFollow;
        public Vector3 worldOffset;

        protected RectTransform rectTransform;
        protected RectTransform parentTransform;

        public void Init()
        {
            rectTransform = GetComponent<RectTransform>();
            parentTransform = transform.parent as RectTransform;
        }

        public void UpdateWorldTransform()
        {
            if (toFollow == null || EpisodeController.instance == null) return;
            if (rectTransform == null) Init();

            var gameCamera = EpisodeController.instance.cameras.currentCamera;
            if (gameCamera == null || gameCamera.cam == null || rectTransform == null) return;

            Vector3 screenPoint = gameCamera.cam.WorldToScreenPoint(toFollow.position + worldOffset);
            // Without a RectTransform parent, the screen point is used directly as the world
            // position, keeping the rect's z.
            if (parentTransform == null)
            {
                rectTransform.position = new Vector3(screenPoint.x, screenPoint.y, rectTransform.position.z);
                return;
            }

            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentTransform, screenPoint, UiController.UiController.instance.uiCamera, out localPoint);
            rectTransform.anchoredPosition = localPoint;
        }
    }
}
