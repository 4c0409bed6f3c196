/*
 * Screen-space marker that follows one world Transform relative to the player character. Start
 * caches the rect transforms and hides the marker; LateUpdate does nothing until Init binds the
 * target, the icon and an optional CharacterHealth. Each frame the distance to the player picks
 * the mode. Beyond 8 units, the marker sits at the projection of a point on the line from the
 * player to the target and points along that line. Beyond 2 units, it sits near the target and
 * points down. At 2 units or less, it is hidden.
 */
using Ui.UiController;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame
{
    public class PointerUi : MonoBehaviour
    {

        public Transform toFollow;
        public RectTransform pointer;
      
        public Image icon;

        private float padding = 5f;

        private RectTransform _rTransform;
        private RectTransform _parentTransform;
        private float pointerWidth;
        private CanvasGroup cg;
        private CharacterHealth health;
        private bool initialzied = false;
        private Transform playerPos;

        public void Start()
        {
            _rTransform = GetComponent<RectTransform>();
            _parentTransform = transform.parent.GetComponent<RectTransform>();
            pointerWidth = _rTransform.rect.width;
           
            cg = GetComponent<CanvasGroup>();
            cg.alpha = 0;
        }



        public void Init(Transform toFollow, Sprite iconSprite)
        {
            this.toFollow = toFollow;
            icon.sprite = iconSprite;
            health = toFollow.GetComponent<CharacterHealth>();
            initialzied = true;

        }

        public void LateUpdate()
        {
            if (!initialzied)
                return;


            // Unity's null check also returns true for a destroyed target, so the marker removes
            // itself when its target is gone.
            if (toFollow == null)
            {
                Destroy(gameObject);
                return;
            }

            if (!toFollow.gameObject.activeInHierarchy)
            {
                cg.alpha = 0;
                return;
            }

            // Targets without a CharacterHealth skip this check and are never hidden as dead.
            if (health != null && health.IsDead())
            {
                cg.alpha = 0;
                return;
            }
            
            playerPos = EpisodeController.instance.characters.GetPlayerCharacterDefault().cashedTransform;

            float playerDistance = Vector3.Distance(toFollow.position, playerPos.position);
            

            if (playerDistance > 8)
            {
                float distanceToShow = 10;
                float alwaysShowOnPlayerDistance = 4;
                // The point along the line is capped at 10 units and stays 4 units short of the
                // target. At a distance of 9 it is 5 units out; at a distance of 20 it is 10 units
                // out.
                distanceToShow = (playerDistance - alwaysShowOnPlayerDistance < distanceToShow)? playerDistance - alwaysShowOnPlayerDistance : distanceToShow;

                Vector3 towardsDelta = (toFollow.position - playerPos.position).normalized;
                

                Vector3 GO_Position = EpisodeController.instance.cameras.currentCamera.cam.WorldToScreenPoint(playerPos.position + towardsDelta * distanceToShow);
                
                Vector3 player_Position = EpisodeController.instance.cameras.currentCamera.cam.WorldToScreenPoint(playerPos.position);
            



                    Vector2 ppos;
                    // The world point is first projected to the screen by the game camera, then
                    // converted into the parent rect's local space with the UI camera.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(_parentTransform, GO_Position, UiController.UiController.instance.uiCamera, out ppos);

                    // The pointer is turned along the screen-space direction from the player to
                    // the marker point, with Vector3.right as the up vector.
                    Quaternion rotation = Quaternion.LookRotation(GO_Position - player_Position, Vector3.right);
                pointer.rotation = rotation;

                    cg.alpha = 1;
                    _rTransform.anchoredPosition = ppos;
            }else if (playerDistance > 2)
            {
                // In the near mode, the marker is placed at the target's position shifted by 6
                // units along z.
                Vector3 pos = EpisodeController.instance.cameras.currentCamera.cam.WorldToScreenPoint(toFollow.position + new Vector3(0, 0, 6));

                Vector2 ppos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(_parentTransform, pos, UiController.UiController.instance.uiCamera, out ppos);

                
                
                Quaternion rotation = Quaternion.LookRotation(Vector3.down, Vector3.right);
            
                pointer.rotation = rotation;


                cg.alpha = 1f;
                _rTransform.anchoredPosition = ppos;
            }

            else
            {
                cg.alpha = 0;
            }

           
           
           
        }
    }
}
