/*
 * Fades an icon in while no sensor sees the first player character and fades it out while any
 * does, moving the alpha 30% of the way toward its target each frame. It starts hidden and waits
 * while there is no episode controller or player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel
{
    public class VisibilityIconIUi : MonoBehaviour
    {
        // Attributes
        private CanvasGroup cg;

        public void Awake()
        {
            cg = GetComponent<CanvasGroup>();
            cg.alpha = 0f;
        }

        public void Update()
        {
            EpisodeController episodeController = EpisodeController.instance;

            if (episodeController == null)
            {
                return;
            }

            PlayerCharacter pc = episodeController.characters.GetPlayerCharacter(0);
            if (pc == null)
            {
                return;
            }

            bool isVisibleByGuard = pc.sensor.IsVisibleByAny();

            cg.alpha = Mathf.Lerp(cg.alpha, isVisibleByGuard ? 0f : 1f, 0.3f);
        }
    }
}
