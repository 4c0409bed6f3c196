/*
 * Drives one row of an objectives list: a selector highlight, a question icon, a checkbox, a title
 * and a stat reward icon with its value. Init resets the row and hides it at once. One of the
 * SetData overloads then stores the content and picks EntityType, and Show colours the row and
 * fades it in according to that type. IsShown is shared state: SetStatValue ignores stats while it
 * is false, so the stat icon can only appear after Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace Assets.Scripts.Ui.LevelSelect
{
	public class CheckBoxExtendController : MonoBehaviour
	{
		public CheckBoxEntityType EntityType = CheckBoxEntityType.PlainText;

		/// <summary>
		/// Checkbox alpha for optional objectives, used by ShowObj and by the Colorize methods when
		/// fade is set.
		/// </summary>
		private float _optionalMaxAlpha = 0.33f;

		public LayoutElement _layout;
		public RectTransform _selector;
		public Image _selectorImg;
		public Image _questionIcon;
		public Image _statIcon;
		public Text _statValue;

		public Image _checkbox;
		public Text _title;
		public Shadow _titleShadow;

		public Sprite succeSprite;
		public Sprite failSprite;
		public Sprite defaultSprite;

		public Color activeColor;
		public Color activeShadowColor;
		public Color finishedColor;
		public Color finishedShadowColor;
		public Color failColor;
		public Color failShadowColor;
		public Color notActiveColor;
		public Color notActiveShadowColor;

		public Sprite StatCorruptIcon;
		public Sprite StatDrugIcon;
		public Sprite StatStealthIcon;
		public Sprite StatMysticIcon;

		private LevelObjective _objective;
		private global::Assets.Scripts.LevelChallenges.LevelChallengeObjective _challenge;
		private Text _planeText;

		public bool IsShown { get; private set; }
		public bool IsSelected { get; private set; }
		public bool HasQuestion { get; private set; }
		public bool ShowStat { get; private set; }
		public bool HasCheckBox { get; private set; }

		/// <summary>
		/// Both come from SetData. They decide the done colouring and whether the reward shows a
		/// +value and pulses.
		/// </summary>
		private bool IsDone;
		private bool IsPointsAdded;

		public void Init()
		{
			Reset();
			Hide(false);
		}

		public void SetData(LevelObjective obj, bool isDone, bool isPointsAdded)
		{
			EntityType = CheckBoxEntityType.LevelObjective;

			_objective = obj;
			IsDone = isDone;
			IsPointsAdded = isPointsAdded;
			// A hidden objective shows its real title only once it is done; until then an italic
			// placeholder is shown. Optional objectives also get the smaller font and a "* "
			// prefix.
			string newTitle = 	(!_objective.IsHidden || IsDone)
				? 				(GetTitleWithoutValues(new global::Ui.DynamicLocalizedString(_objective.Title, global::Ui.LocalizationStrings.Category_OBJECTIVES).Value))
				: 				("<i>???????</i>");

			StylizeToOptional(_objective.IsOptional);
			if (_objective.IsOptional)
			{
				newTitle = "* " + newTitle;
			}

			SetText(newTitle);
		}

		/// <summary>
		/// Splits on '(', ')' and '/' and keeps the first piece. If that piece is empty, it keeps
		/// the fourth piece. A title with no separator comes back unchanged. For example, "KILL
		/// GUARDS (0/3)" gives "KILL GUARDS ", and "(0/3) KILL GUARDS" splits into "", "0", "3" and
		/// " KILL GUARDS", so it gives " KILL GUARDS".
		/// </summary>
		private string GetTitleWithoutValues(string title)
		{
			char[] seps = new []{'(',')','/'};

			string[] strList = title.Split(seps);
			string res = strList[0];
			if (string.IsNullOrEmpty(res))
			{
				res = strList[3];
			}

			return (strList.Length == 1) ? title : res;
		}

		public void SetData(global::Assets.Scripts.LevelChallenges.LevelChallengeObjective challenge)
		{
			EntityType = CheckBoxEntityType.LevelChallenge;
			_challenge = challenge;

			SetText(challenge.TriggerInfo);
		}

		public void SetData(string text)
		{
			EntityType = CheckBoxEntityType.PlainText;

			SetCheckBox(false, true);
			SetText(text);
		}

		/// <summary>
		/// Init and Hide both call this, so hiding a row also clears its selection, question icon,
		/// stat, title and checkbox.
		/// </summary>
		public void Reset()
		{
			SetSelected(false);
			SetQuestion(false);

			SetStatValue(ObjectiveBase.ObjectiveDoneStat.None, 0, false);
			SetText(string.Empty);
			Resize(1);

			SetCheckBox(false, false);
			_checkbox.sprite = defaultSprite;

			IsDone = false;
		}

		/// <summary>
		/// Turns the title's line count into the height used by both the selector and the layout
		/// element. 0 or 1 line gives 36, 2 gives 60, 3 gives 84 and 4 gives 110.
		/// </summary>
		private void Resize(int lines)
		{
			int height = 0;
			switch (lines)
			{
				case 0:
				case 1:
					height = 36;
					break;
				case 2:
					height = 60;
					break;
				case 3:
					height = 84;
					break;
				case 4:
					height = 110;
					break;
			}


			_selector.sizeDelta = new Vector2(0, height);
			_layout.minHeight = height;
		}
		
		public void SetText(string text)
		{
			_title.text = text.ToUpper();
			// The text generator reports the new line count only after the canvases are rebuilt,
			// so this update must come before Resize.
			Canvas.ForceUpdateCanvases();
			Resize(_title.cachedTextGenerator.lineCount);
		}

		/// <summary>
		/// IsShown is cleared before Reset, so the stat call inside Reset hides the stat icon. With
		/// tween false, every part drops to alpha 0 at once.
		/// </summary>
		public void Hide(bool tween = true)
		{
			IsShown = false;
			var duration = 0.15f;
			Reset();

			if (tween)
			{
				GameTween.Alpha0(_selectorImg, duration);
				GameTween.Alpha0(_questionIcon, duration);
				GameTween.Alpha0(_checkbox, duration);
				GameTween.Alpha0(_title, duration);
				GameTween.Alpha0(_statIcon, duration);
				GameTween.Alpha0(_statValue, duration);
			}
			else
			{
				GameTween.Alpha0(_selectorImg, 0);
				GameTween.Alpha0(_questionIcon, 0);
				GameTween.Alpha0(_checkbox, 0);
				GameTween.Alpha0(_title, 0);
				GameTween.Alpha0(_statIcon, 0);
				GameTween.Alpha0(_statValue, 0);
			}
		}

		/// <summary>
		/// IsShown must be set before the type-specific step, because SetStatValue would otherwise
		/// drop the stat. Plain text rows get only the title fade.
		/// </summary>
		public void Show(bool alwaysShowStatIcon = false)
		{
			IsShown = true;

			switch (EntityType)
			{
				case CheckBoxEntityType.LevelObjective:
					ShowObj(alwaysShowStatIcon);
					break;
				case CheckBoxEntityType.LevelChallenge:
					ShowChallenge();
					break;
				case CheckBoxEntityType.PlainText:
				
					break;
				
			}

			GameTween.Alpha1(_title, 0.15f);
		}

		private void ShowChallenge()
		{
			SetCheckBox(true, false);
			ColorizeToDone(false);
			SetStatValue(_challenge.DoneStat, _challenge.DoneStatValue);

			StatIconTween();
		}

		private void ShowObj(bool alwaysShowStatIcon = false)
		{
			#region Color
			// Done wins over hidden, and hidden wins over state. For a visible objective that is
			// not done, FINISHED gets the done style, FAILED gets the fail style and the other
			// listed states get the active style.
			if (IsDone)
			{
				ColorizeToDone(_objective.IsOptional);
			}
			else //not done
			{
				if (_objective.IsHidden)
				{
					ColorizeToHide();
				}
				else //not hidden
				{
					switch (_objective.State)
					{
						case ObjectiveBase.ObjectiveState.ACTIVE:
						case ObjectiveBase.ObjectiveState.NOT_ACTIVE:
						case ObjectiveBase.ObjectiveState.FINALIZING:
						case ObjectiveBase.ObjectiveState.DISABLE:
							ColorizeToActive(_objective.IsOptional);
							break;

						case ObjectiveBase.ObjectiveState.FINISHED:
							ColorizeToDone(_objective.IsOptional);
							break;

						case ObjectiveBase.ObjectiveState.FAILED:
							ColorizeToFail(_objective.IsOptional);
							break;
					}
				}
			}
			#endregion


			if (IsSelected)
			{
				GameTween.Alpha(_selectorImg, 0.75f);
			}

			if (HasQuestion)
			{
				GameTween.Alpha1(_questionIcon);
			}

			// alwaysShowStatIcon shows the icon without a number. Otherwise only a done objective
			// shows it: with "+value" and a pulse while its points are still pending, and as a
			// bare icon once they have been added.
			if (alwaysShowStatIcon)
			{
				SetStatValue(_objective.DoneStat, _objective.DoneStatValue, false);
			}
			else if (IsDone)
			{
				SetStatValue(_objective.DoneStat, _objective.DoneStatValue, !IsPointsAdded);

				if (!IsPointsAdded)
				{
					StatIconTween();
				}
			}
			

			if (HasCheckBox)
			{
				GameTween.Alpha(_checkbox, (_objective.IsOptional ? _optionalMaxAlpha : 1));
			}
		}

		/// <summary>
		/// Scales the icon out to (1.3, 1.2, 1) over 0.25 s, and when that finishes scales it back
		/// to one over another 0.25 s.
		/// </summary>
		private void StatIconTween()
		{
			DOTween.To(() => _statIcon.gameObject.transform.localScale, s => _statIcon.gameObject.transform.localScale = s, new Vector3(1.3f, 1.2f, 1.0f), 0.25f)
				.SetEase(Ease.OutCirc)
				.OnComplete(() =>
				{
					DOTween.To(() => _statIcon.gameObject.transform.localScale, s => _statIcon.gameObject.transform.localScale = s, Vector3.one, 0.25f)
						.SetEase(Ease.InCirc);
				});
		}

		public void SetSelected(bool isSelected)
		{
			IsSelected = isSelected;
			GameTween.Alpha(_selectorImg, (!isSelected ? 0 : 0.75f));
		}

		public void SetQuestion(bool hasQuestion)
		{
			HasQuestion = hasQuestion;
			GameTween.Alpha(_questionIcon, (!hasQuestion ? 0 : 1));
		}

		/// <summary>
		/// The title sits at x 42, beside the checkbox. It moves to x 6 only when there is no
		/// checkbox and moveText is set, as plain text rows request.
		/// </summary>
		public void SetCheckBox(bool hasCheckBox, bool moveText = false)
		{
			HasCheckBox = hasCheckBox;

			_checkbox.gameObject.SetActive(HasCheckBox);
			_title.rectTransform.anchoredPosition = new Vector2(42, -6);

			if (!hasCheckBox)
			{
				if (moveText)
				{
					_title.rectTransform.anchoredPosition = new Vector2(6, -6);
				}
			}
		}

		public void SetStatValue(ObjectiveBase.ObjectiveDoneStat doneStat, int doneStatVal, bool showValue = true)
		{
			// For example, Drug with 150 and showValue true shows the drug sprite and "+150"; with
			// showValue false the number stays blank.
			if (doneStat == ObjectiveBase.ObjectiveDoneStat.None || !IsShown)
			{
				ShowStat = false;
				_statIcon.gameObject.SetActive(ShowStat);

				return;
			}

			ShowStat = true;
			_statIcon.gameObject.SetActive(ShowStat);
			switch (doneStat)
			{
				case ObjectiveBase.ObjectiveDoneStat.Corrupt:
					_statIcon.sprite = StatCorruptIcon;
					break;

				case ObjectiveBase.ObjectiveDoneStat.Drug:
					_statIcon.sprite = StatDrugIcon;
					break;

				case ObjectiveBase.ObjectiveDoneStat.Stealth:
					_statIcon.sprite = StatStealthIcon;
					break;

				case ObjectiveBase.ObjectiveDoneStat.Mystic:
					_statIcon.sprite = StatMysticIcon;
					break;
			}

			_statValue.text = showValue ? ("+" + doneStatVal) : (string.Empty);

			if (ShowStat)
			{
				GameTween.Alpha1(_statIcon, 0.15f);
				GameTween.Alpha1(_statValue, 0.15f);
			}
		}

		public void StylizeToOptional(bool optional)
		{
			_title.fontSize = (!optional ? 20 : 17);
		}

		#region Colorize
		/// <summary>
		/// Each Colorize method sets the title and shadow colours. All of them except
		/// ColorizeToHide also swap the checkbox sprite, at alpha 1 or at _optionalMaxAlpha when
		/// fade is set.
		/// </summary>
		public void ColorizeToActive(bool fade)
		{
			_title.color = Color.white;
			_titleShadow.effectColor = activeShadowColor;

			GameTween.ChangeSprite(_checkbox, defaultSprite, (!fade ? 1f : _optionalMaxAlpha));
		}

		public void ColorizeToHide()
		{
			_title.color = notActiveColor;
			_titleShadow.effectColor = notActiveShadowColor;
		}

		public void ColorizeToDone(bool fade)
		{
			_title.color = finishedColor;
			_titleShadow.effectColor = finishedShadowColor;

			GameTween.ChangeSprite(_checkbox, succeSprite, (!fade ? 1f : _optionalMaxAlpha));
		}

		public void ColorizeToFail(bool fade)
		{
			_title.color = failColor;
			_titleShadow.effectColor = failShadowColor;

			GameTween.ChangeSprite(_checkbox, failSprite, (!fade ? 1f : _optionalMaxAlpha));
		}
		#endregion

		public enum CheckBoxEntityType
		{
			LevelObjective,
			LevelChallenge,
			PlainText
		}
	}
}
