/*
 * Shows a boss health bar: SetCharacter picks the character and shows or hides the panel, and
 * Update, once Init has run, resizes two bars whenever health changes, one instantly and one
 * tweened over a second.
 */
using Kino;
using DG.Tweening;
using Kino.MotionBlur;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel {
	public class BossHpPanel : MonoBehaviour {
		private CanvasGroup cg;
		private bool isInit;

		private CharacterBase    _charToShow;
		private bool             _isShowing = true;
		private CharacterHealth  _charHealth;
		private float            _prevHealth;

		public RectTransform _barRectInstant;
		public RectTransform _barRectTween;

		public Text Label;

		public void Init() {
			cg = GetComponent<CanvasGroup>();
			isInit = true;
			// Forced true so that ShowPanel(false) sees a change and actually sets alpha to 0.
			_isShowing = true;
			ShowPanel(false);
		}

		public void SetCharacter( CharacterBase character ) {

			_charToShow = character;
			_charHealth = character != null ? character.GetComponent<CharacterHealth>() : null;
			ShowPanel( _charToShow != null );
		}

		public void ShowPanel( bool isShowing ) {
			if (_isShowing != isShowing) {
				_isShowing = isShowing;
				if (_isShowing) {
					cg.alpha = 1;
				} else {
					cg.alpha = 0;
				}
			}
		}

		public void Update() {
			if ( !isInit ) {
				return;
			}

			// _prevHealth starts at 0, so a character with any health triggers the first resize.
			if ( _charToShow != null && Mathf.Abs(_prevHealth-_charHealth.currentHealth) > 0.01f ) {
				_prevHealth = _charHealth.currentHealth;

				// Full width is 435: 50 of 200 health gives 108.75.
				float size = 435 * (_charHealth.currentHealth/_charHealth.maxHealth);

				DOTween.Kill(_barRectTween.sizeDelta);
				_barRectInstant.sizeDelta = new Vector2(size, _barRectInstant.sizeDelta.y);
				DOTween.To(()=> _barRectTween.sizeDelta, x=> _barRectTween.sizeDelta = x, new Vector2(size, _barRectTween.sizeDelta.y) ,1f).SetEase( Ease.InOutCubic );
			}
		}
	}
}
