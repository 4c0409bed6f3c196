/*
 * Restart prompt bound to the player character passed to Show. While the prompt is visible, Update
 * polls that character's use input every frame, and on a press it restarts the episode through
 * EpisodeController. Hide and Reset both clear the binding and set the alpha to zero.
 */
using UnityEngine;

namespace Ui.Ingame
{
	public class RestartLabelUi : MonoBehaviour
	{
        private CanvasGroup _cg;

        private bool _visible;

        PlayerCharacter _pc;

        void Awake()
        {
            _cg = GetComponent<CanvasGroup>();
            _visible = false;
        }

        public void Update()
        {
            if(!_visible || _pc == null)
                return;

            if(!_pc.input.GetUse())
                return;

            EpisodeController.instance.RestartGame();
            // Clearing the character and the visible flag stops the following frames from calling
            // RestartGame again while use is still held.
            _pc = null;
            _visible = false;

        }

        public void Show(PlayerCharacter pc)
        {
            _pc = pc;
            _visible = true;
            _cg.alpha = 1f;
        }

        public void Hide()
        {
            _pc = null;
            _visible = false;
            _cg.alpha = 0;
        }

        public void Reset()
        {
            _pc = null;
            _visible = false;
            _cg.alpha = 0;
        }
    }
}
