/*
 * One row of the objective list, bound to a single Objective. Init calls UpdateView once and
 * subscribes it to the localization event, so the row refreshes whenever the language changes.
 * UpdateView hides the row for inactive or disabled objectives, and for hidden objectives until
 * they finish. It rewrites the text on every call, but tweens the colours and runs animations only
 * when the state has changed. TweenNew, MarkDone and MarkFail each slide the row out to x 175,
 * play an effect and slide back to x 39 through nested DOTween callbacks, and _isShown keeps Show
 * and Hide from repeating.
 */
using Assets.Scripts;
using Assets.Scripts.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Objectives
{

    public class ObjectiveUi : MonoBehaviour
    {

        

        public Color activeColor;
        public Color activeShadowColor;
        public Color finishedColor;
        public Color finishedShadowColor;

        public Color failColor;
        public Color failShadowColor;
        public Color notActiveColor;
        public Color notActiveShadowColor;

        public Text text;
        public Shadow shadow;

        public Image checkBoxImage;
        public Sprite succeSprite;
        public Sprite failSprite;

        

        private Objective _objective;
        private ObjectiveBase.ObjectiveState _currState = ObjectiveBase.ObjectiveState.DISABLE;
        /// <summary>
        /// NOT_ACTIVE never reaches the comparison in UpdateView, because that state hides the row
        /// earlier. So the first visible state always counts as a change and gets its colours.
        /// </summary>
        private ObjectiveBase.ObjectiveState _prevState = ObjectiveBase.ObjectiveState.NOT_ACTIVE;
        private bool _isHidden;
        private bool _isShown;
        private bool _initialized;
        /// <summary>
        /// X position the row slides out to before each effect; 39 is the position it returns to.
        /// </summary>
        private int _shift = 175;

        public void Init(Objective objective, bool isExtended = false)
        {
            _objective = objective;

            _isHidden = objective.IsHidden();
            // Because _isShown starts as true, a row that is first seen as ACTIVE skips the
            // TweenNew entrance, while a row that starts hidden plays it when it first appears.
            _isShown = true;

            text.text = objective.GetText().ToUpper();
            text.color = GetCorrectColor( objective.GetState());
            shadow.effectColor = GetShadowColor(objective.GetState());

            text.text = objective.GetText().ToUpper();

            // Only objectives whose runtime type name is exactly "TextObjective" lose the check
            // box.
            if (objective.GetType().ToString() == "TextObjective")
            {checkBoxImage.enabled = false;}
         

            _initialized = true;

            UpdateView();

            I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateView;
        }

        public void UpdateView()
        {
            if (!_initialized || _objective == null)
            {
                return;
            }

            _currState = _objective.GetState();

            // A hidden objective stays out of view in every state except FINISHED, so it appears
            // only once it has been completed.
            if (_currState == ObjectiveBase.ObjectiveState.NOT_ACTIVE || _currState == ObjectiveBase.ObjectiveState.DISABLE || (_isHidden && _currState != ObjectiveBase.ObjectiveState.FINISHED))
            {
                Hide();
                return;
            }

            // The text is rewritten before the state check, so a language change updates the text
            // even when the state is unchanged.
            text.text = _objective.GetText().ToUpper();

            if (_currState == _prevState)
            {
                return;
            }

            _prevState = _currState;
            GameTween.Color(text, GetCorrectColor(_currState), 0.5f, Ease.InCubic);
            GameTween.Color(shadow, GetShadowColor(_currState), 0.5f, Ease.InCubic);

            // Show acts only on a row that is currently hidden: it reactivates the row and plays
            // TweenNew.
            Show();

            if (_currState == ObjectiveBase.ObjectiveState.FINISHED)
            {
                MarkDone();
            }
            else if(_currState == ObjectiveBase.ObjectiveState.FAILED)
            {
                MarkFail();
            }
        }

        private void Hide()
        {
            if (!_isShown)
            {
                return;
            }

            _isShown = false;
            // Scaling to zero means a row that is shown again starts flat.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(false);
        }

        private void Show()
        {
            if(_isShown)
            {
                return;
            }
            _isShown = true;
            gameObject.SetActive(true);
            TweenNew();
        }

        private void TweenNew()
        {
            transform.DOLocalMoveX(_shift, 0.25f).SetEase(Ease.InBack)
                .OnComplete(delegate
                {
                    // The row is squashed to zero height, pops up to 1.25 and settles at 1. With
                    // the slides, the whole sequence takes 0.25 + 0.15 + 0.15 + 0.25 = 0.8 s.
                    transform.localScale = new Vector3(1, 0, 1);

                    transform.DOScale(new Vector3(1.25f, 1.25f, 1), 0.15f).SetEase(Ease.InOutExpo)
                        .OnComplete(delegate
                        {


                            transform.DOScale(Vector3.one, 0.15f)
                                .OnComplete(delegate
                                {
                                    transform.DOLocalMoveX(39, 0.25f)
                                        .SetEase(Ease.OutBack);
                                });
                        });
                });
        }

        private void MarkDone()
        {

            transform.DOLocalMoveX(_shift, 0.25f).SetEase(Ease.InBack)
                .OnComplete(delegate
                {
                    transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.05f).SetEase(Ease.InExpo)
                        .OnComplete(delegate
                        {

                            // The check box sprite and the success sound change together, at the
                            // peak of the 1.1 scale bump.
                            GameTween.ChangeSprite(checkBoxImage, succeSprite, 1, 0.33f, 0.1f);

                            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Objective_Done);
                            transform.DOScale(Vector3.one, 0.05f)
                            .SetDelay(0.1f)
                            .SetEase(Ease.OutExpo)
                            .OnComplete(delegate
                                {
                                    
                                    transform.DOLocalMoveX(39, 0.25f)
                                        .SetEase(Ease.OutBack);
                                });
                        });
                });
        }

        private void MarkFail()
            {
               

                transform.DOLocalMoveX(_shift, 0.25f).SetEase(Ease.InBack)
                    .OnComplete(delegate
                    {
                        // The row tilts to 3.5 degrees, swaps in the fail sprite, swings back to
                        // -1.5 degrees and is then set straight by the zero-duration rotate.
                        transform.DOLocalRotate(new Vector3(0f, 0f, 3.5f), 0.33f)
                            .SetEase(Ease.InBack)
                            .OnComplete(delegate
                            {
                                GameTween.ChangeSprite(checkBoxImage, failSprite, 1, 0.33f, 0.1f);
                                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Objective_Fail);

                                transform.DOLocalRotate(new Vector3(0f, 0f, -1.5f), 0.1f).SetEase(Ease.OutBack)
                                    .OnComplete(delegate
                                    {
                                        transform.DOLocalRotate(Vector3.zero, 0);
                                        transform.DOLocalMoveX(39, 0.25f)
                                            .SetEase(Ease.OutBack);
                                    });
                            });
                    });
            }

        /// <summary>
        /// States without a case of their own, such as DISABLE, fall back to the active colours;
        /// GetShadowColor does the same.
        /// </summary>
        private Color GetCorrectColor(ObjectiveBase.ObjectiveState state)
        {
            switch (state)
            {
                case ObjectiveBase.ObjectiveState.ACTIVE:
                    return activeColor;
                case ObjectiveBase.ObjectiveState.FINISHED:
                    return finishedColor;
                case ObjectiveBase.ObjectiveState.NOT_ACTIVE:
                    return notActiveColor;
                case ObjectiveBase.ObjectiveState.FAILED:
                    return failColor;
                default:
                    return activeColor;
            }
        }

        private Color GetShadowColor(ObjectiveBase.ObjectiveState state)
        {
            switch (state)
            {
                case ObjectiveBase.ObjectiveState.ACTIVE:
                    return activeShadowColor;
                case ObjectiveBase.ObjectiveState.FINISHED:
                    return finishedShadowColor;
                case ObjectiveBase.ObjectiveState.NOT_ACTIVE:
                    return notActiveShadowColor;
                case ObjectiveBase.ObjectiveState.FAILED:
                    return failShadowColor;
                default:
                    return activeShadowColor;
            }
        }
    }
}
