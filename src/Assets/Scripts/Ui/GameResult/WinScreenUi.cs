/*
 * Shows one of three result banners (dead, busted, success). Hide deactivates all three and snaps
 * their text objects back to local z -50 at once, and ChooseState hides the combo display,
 * activates the chosen banner, tweens its text forward and restarts the matching Animator state.
 */
using Assets.Scripts.Ui.Combo;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Ui.GameResult
{
    public class WinScreenUi: MonoBehaviour
    {
        public GameObject Dead;
        public GameObject Busted;
        public GameObject Success;
        Animator _animator;

        public GameObject PrisonBars;
        public GameObject SuccessText;
        public GameObject BustedText;
        public GameObject DeadText;

        void Awake()
        {
            // Hide touches no Animator, so it can run before _animator is assigned.
            Hide();
            _animator = gameObject.GetComponent<Animator>();
        }

        public void Hide()
        {
            // A 0 s duration places the texts at z -50 immediately, the start point that the Plot
            // methods tween from.
            SuccessText.transform.DOLocalMoveZ(-50f, 0f);
            BustedText.transform.DOLocalMoveZ(-50f, 0f);
            DeadText.transform.DOLocalMoveZ(-50, 0);
            Dead.SetActive(false);
            Busted.SetActive(false);
            Success.SetActive(false);
        }

        public void ChooseState(EpisodeController.GameResult result)
        {
            ComboUi.instance.Hide();
            switch (result)
            {
                case EpisodeController.GameResult.DEATH:
                    Dead.SetActive(true);
                    Busted.SetActive(false);
                    Success.SetActive(false);
                    PlotDeath();
                    break;
                case EpisodeController.GameResult.ARREST:
                    Dead.SetActive(false);
                    Busted.SetActive(true);
                    Success.SetActive(false);
                    PlotBusted();
                    break;
                case EpisodeController.GameResult.VICTORY:
                    Dead.SetActive(false);
                    Busted.SetActive(false);
                    Success.SetActive(true);
                    PlotSuccess();
                    break;
            }
        }

        private void PlotDeath()
        {
            DeadText.transform.DOLocalMoveZ(-12.63915f, 0.2f);
            // Normalized time 0 restarts the state from its first frame even when it is already
            // playing.
            _animator.Play("Dead",-1,0);
        }

        private void PlotBusted()
        {
            BustedText.transform.DOLocalMoveZ(-12.63915f, 0.2f);
            _animator.Play("Busted",-1,0);
        }

        private void PlotSuccess()
        {
            SuccessText.transform.DOLocalMoveZ(-12.63915f, 0.2f);
            _animator.Play("Success",-1,0);
        }
    }
}
