using System.Collections;
using Ui.Ingame.Hud;
using NodeCanvas.Tasks.Actions;
using PigeonCoopToolkit.AllTheTags.Internal;
using PigeonCoopToolkit.Messaging;
using UnityEngine;
using AlsaTia.Util;

/// <summary>
/// The character hud.
/// </summary>
public class CharacterHud : CharacterBase
{
	/// <summary>
	/// The hud hook.
	/// </summary>
	public Transform hudHook;

	/// <summary>
	/// The sight point hook.
	/// </summary>
	public Transform sightPointHook;

	/// <summary>
	/// The _hud ui.
	/// </summary>
	private Ui.Ingame.Hud.CharacterHudUi _hudUi;

	/// <summary>
	/// The _sight line.
	/// </summary>
	private LineRenderer _sightLine;

	/// <summary>
	/// The _sight target.
	/// </summary>
	private Transform _sightTarget;

	/// <summary>
	/// The _sight position.
	/// </summary>
	private Vector3 _sightPosition;

	/// <summary>
	/// The _suspect icon.
	/// </summary>
	private EmotionIcon _suspectIcon;

	/// <summary>
	/// The _reported icon.
	/// </summary>
	private EmotionIcon _reportedIcon;

	/// <summary>
	/// The _target icon.
	/// </summary>
	private EmotionIcon _targetIcon;

	/// <summary>
	/// The _aware icon.
	/// </summary>
	private EmotionIcon _awareIcon;

	/// <summary>
	/// The _police icon.
	/// </summary>
	private EmotionIcon _policeIcon;

	/// <summary>
	/// The _target emotion showing.
	/// </summary>
	private bool isShowTargetEmotion;

	/// <summary>
	/// The init.
	/// </summary>
	public override void Init()
	{
		base.Init();
		// Fixed path into the skeleton. Transform.Find returns null if the rig lacks it.
		this.hudHook = this.transform.Find("Visuals/skeleton/SkeletonUtility-Root/root/HudPosition");
		// The created sight hook sits 3.25 units above the character's origin.
		MonoBehaviourExtensions.FindOrCreateChildTransform(gameObject, "SightPointHook", ref sightPointHook, new Vector3(0f, 3.25f, 0f));
		this._hudUi = Ui.Ingame.IngameUi.instance.AddCharacterHud(this);
		// A LineRenderer must exist under this object. The line stays hidden until
		// EnableSightLine.
		this._sightLine = this.GetComponentInChildren<LineRenderer>();
		this._sightLine.enabled = false;

		// These are static events raised for every object. OnDestroy removes the handlers, and
		// each handler ignores tags on other objects.
		AllTheTags.onTagAdded += OnTagAdded;
		AllTheTags.onTagRemoved += OnTagRemoved;
	}

	public bool IsShowTargetEmotion { get { return isShowTargetEmotion; } }

	public override void Reset()
	{
		ResetAll();
	}

	/// <summary>
	/// The update state.
	/// </summary>
	public void UpdateState()
	{
		this._hudUi.UpdateState();

		if (this.health.IsUnconcious())
		{
			// Speech text is hidden on every update while the character is unconscious.
			this.HideText();
		}

		if (this._sightTarget == null || this._sightLine == null)
		{
			return;
		}

		if (!this._sightLine.enabled)
		{
			return;
		}

		this._sightLine.SetPosition(0, this.sightPointHook.position);

		// The endpoint moves at most 2 units per call, not per second, so the line's growth
		// depends on frame rate. For example, a target 5 units away is reached on the third call.
		this._sightPosition = Vector3.MoveTowards(this._sightPosition, this._sightTarget.position, 2f);
		this._sightLine.SetPosition(1, this._sightPosition);
	}

	/// <summary>
	/// The show emotion.
	/// </summary>
	/// <param name="emotionName">
	/// The emotion name.
	/// </param>
	/// <returns>
	/// The <see cref="EmotionIcon"/>.
	/// </returns>
	public EmotionIcon ShowEmotion(string emotionName)
	{
		return this._hudUi.ShowEmotion(emotionName);
	}

	/// <summary>
	/// The hide emotion.
	/// </summary>
	/// <param name="emotionIcon">
	/// The emotion icon.
	/// </param>
	public void HideEmotion(EmotionIcon emotionIcon)
    {
        if (this._hudUi != null)
        {
            this._hudUi.HideEmotion(emotionIcon);
        }
    }

	/// <summary>
	/// The reset emotion.
	/// </summary>
	public void ResetEmotion()
	{
		if (this._hudUi != null)
		{
			this._hudUi.ResetAlertEmotion();
		}
	}

	/// <summary>
	/// The say.
	/// </summary>
	/// <param name="phrase">
	/// The phrase.
	/// </param>
	public void Say(string phrase)
	{
        if (this._hudUi != null)
        {
            this._hudUi.ShowText(phrase);
        }
	}

	/// <summary>
	/// The hide text.
	/// </summary>
	public void HideText()
	{
		this._hudUi.HideText();
	}

	/// <summary>
	/// The enable sight line.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	public void EnableSightLine(Transform sightTarget)
	{
		this._sightLine.enabled = true;

		CharacterHud hud = sightTarget.GetComponent<CharacterHud>();
		// If the target has its own HUD the line ends at that character's sight hook instead of
		// its origin. It starts at this character's hook so it grows outward.
		this._sightTarget = hud == null ? sightTarget : hud.sightPointHook;
		this._sightPosition = this.sightPointHook.position;
	}

	/// <summary>
	/// The disable sight line.
	/// </summary>
	public void DisableSightLine()
	{
		this._sightLine.enabled = false;
		this._sightTarget = null;
	}

	/// <summary>
	/// The set sight color.
	/// </summary>
	/// <param name="color">
	/// The color.
	/// </param>
	public void SetSightColor(Color color)
	{
		this._sightLine.material.SetColor("_Color", color);
	}
	
	public void ShowAlert(GameObject sightTarget, bool isImportant, bool useSightLine)
	{
		// Cancels any earlier alert or sightline timer, so an older timer cannot disable the line
		// this call shows.
		this.StopAllCoroutines();
		this.StartCoroutine(this.ShowAlertCor(sightTarget, isImportant, useSightLine));
	}

	/// <summary>
	/// The show alert icon.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	/// <param name="icon">
	/// The icon.
	/// </param>
	public void ShowAlertIcon(GameObject sightTarget, NodeCanvas.Tasks.Actions.ShowAlert.IconType icon)
	{
		// Icon types other than ALERT and PHONE show nothing.
		switch (icon)
		{
			case NodeCanvas.Tasks.Actions.ShowAlert.IconType.ALERT:
				hud.ShowAlert(sightTarget);
				break;
			case NodeCanvas.Tasks.Actions.ShowAlert.IconType.PHONE:
				hud.ShowPhone(sightTarget);
				break;
        }
	}

	/// <summary>
	/// The show alert.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	public void ShowAlert(GameObject sightTarget)
	{
        // Red only for a target tagged PlayerCharacter; a null target gives yellow.
        CharacterHud.AlertEmotionId result = sightTarget == null ? CharacterHud.AlertEmotionId.ALERT_YELLOW : sightTarget.gameObject.CompareTag("PlayerCharacter") ? CharacterHud.AlertEmotionId.ALERT_RED : CharacterHud.AlertEmotionId.ALERT_YELLOW;
        this._hudUi.ResetAlertEmotion();
        this._hudUi.ShowAlertEmotion(result);
	}

	/// <summary>
	/// The show phone.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	public void ShowPhone(GameObject sightTarget)
	{
        CharacterHud.AlertEmotionId result = sightTarget == null ? CharacterHud.AlertEmotionId.PHONE_YELLOW : sightTarget.gameObject.CompareTag("PlayerCharacter") ? CharacterHud.AlertEmotionId.PHONE_RED : CharacterHud.AlertEmotionId.PHONE_YELLOW;
	    this._hudUi.ResetAlertEmotion();
        this._hudUi.ShowAlertEmotion(result);
	}

	/// <summary>
	/// The hide alert and sightline.
	/// </summary>
	public void HideAlertAndSightline()
	{
		this.DisableSightLine();
		this._hudUi.ResetAlertEmotion();
	}

	/// <summary>
	/// The show sightline.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	public void ShowSightline(GameObject sightTarget)
	{
		if(sightTarget != null)
		{
			this.SetSightColor(!sightTarget.gameObject.CompareTag("PlayerCharacter") ? Color.yellow : Color.red);
			this.EnableSightLine(sightTarget.transform);
			// Restarts the 0.7 s hide timer, so repeated calls keep the line visible until 0.7 s
			// after the last one.
			this.StopAllCoroutines();
			this.StartCoroutine(this.HideSightlineDelay());
		}
	}

	/// <summary>
	/// The hide sightline delay.
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>.
	/// </returns>
	private IEnumerator HideSightlineDelay()
	{
		yield return new WaitForSeconds(0.7f);
		this.DisableSightLine();
        yield break;
	}

	/// <summary>
	/// The show alert cor.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	/// <param name="isImportant">
	/// The is important.
	/// </param>
	/// <param name="useSightLine">
	/// The use sight line.
	/// </param>
	/// <returns>
	/// The <see cref="IEnumerator"/>.
	/// </returns>
	private IEnumerator ShowAlertCor(GameObject sightTarget, bool isImportant, bool useSightLine)
	{
		this.SetSightColor(!isImportant ? Color.yellow : Color.red);

		if (useSightLine && sightTarget != null)
		{
			this.EnableSightLine(sightTarget.transform);
		}

        CharacterHud.AlertEmotionId result = (!isImportant) ? CharacterHud.AlertEmotionId.ALERT_YELLOW : CharacterHud.AlertEmotionId.ALERT_RED;
        this._hudUi.ShowAlertEmotion(result);

        yield return new WaitForSeconds(3f);

		this.DisableSightLine();
        yield break;
	}

	/// <summary>
	/// The show phone cor.
	/// </summary>
	/// <param name="sightTarget">
	/// The sight target.
	/// </param>
	/// <param name="isImportant">
	/// The is important.
	/// </param>
	/// <param name="useSightLine">
	/// The use sight line.
	/// </param>
	/// <returns>
	/// The <see cref="IEnumerator"/>.
	/// </returns>
	private IEnumerator ShowPhoneCor(GameObject sightTarget, bool isImportant, bool useSightLine)
	{
		this.SetSightColor(!isImportant ? Color.yellow : Color.red);

		if (useSightLine && sightTarget != null)
		{
			this.EnableSightLine(sightTarget.transform);
		}

		CharacterHud.AlertEmotionId result = (!isImportant) ? CharacterHud.AlertEmotionId.PHONE_YELLOW : CharacterHud.AlertEmotionId.PHONE_RED;
		this._hudUi.ShowAlertEmotion(result);
		yield return new WaitForSeconds(3f);
		this.DisableSightLine();
        yield break;
	}

	/// <summary>
	/// The noticing progress on start.
	/// </summary>
	/// <param name="otherHud">
	/// The other hud.
	/// </param>
	public void NoticingProgressOnStart(CharacterHud otherHud)
	{
		this._hudUi.NoticingProgressOnStart(otherHud);
	}

	/// <summary>
	/// The noticing progress on update.
	/// </summary>
	/// <param name="progress">
	/// The progress.
	/// </param>
	public void NoticingProgressOnUpdate(float progress)
	{
		this._hudUi.NoticingProgressOnUpdate(progress);
	}

	/// <summary>
	/// The noticing progress on end.
	/// </summary>
	/// <param name="noticed">
	/// The noticed.
	/// </param>
	public void NoticingProgressOnEnd(bool noticed)
	{
		this._hudUi.NoticingProgressOnEnd(noticed);
	}

	public void ShowDollarSign()
	{
		this._hudUi.ShowDollarSign();
	}

	/// <summary>
	/// The show drunk sign.
	/// </summary>
	/// <param name="loop">The loop.</param>
	public void ShowDrunkSign(bool loop = false)
	{
		this._hudUi.ShowDrunkSign(loop);
    }

	/// <summary>
	/// The stop show drunk sign.
	/// </summary>
	public void StopShowDrunkSign()
	{
		this._hudUi.StopShowDrunkSign();
	}

	/// <summary>
	/// The show drugs sign.
	/// </summary>
	public void ShowDrugsSign()
	{
	}

	/// <summary>
	/// The show sleep sign.
	/// </summary>
	public void ShowSleepSign()
	{
		this._hudUi.ShowSleepIcon();
	}

	/// <summary>
	/// The hide sleep sign.
	/// </summary>
	public void HideSleepSign()
	{
		this._hudUi.HideSleepIcon();
	}

	/// <summary>
	/// The show aware emotion.
	/// </summary>
	public void ShowAwareEmotion()
    {
        // While the stored icon is non-null, repeated calls do not create a second aware icon.
        if (this._awareIcon == null)
        {
            this._awareIcon = this._hudUi.ShowEmotion("AWARE");
        }
    }

	/// <summary>
	/// The hide aware emotion.
	/// </summary>
	public void HideAwareEmotion()
    {
        if (this._awareIcon != null)
        {
            this._awareIcon.HideAndDestroy();
        }
    }

	public void ShowPoliceEmotion()
	{
		if (_policeIcon == null)
		{
			_policeIcon = this._hudUi.ShowEmotion("POLICE");
		}
	}

	public void HidePoliceEmotion()
	{
		if (_policeIcon != null)
		{
			_policeIcon.HideAndDestroy();
		}
	}

	public void ShowTargetEmotion()
	{
		// This guard uses the flag rather than the icon reference. The flag is cleared only when
		// HideTargetEmotion finds an icon.
		if (isShowTargetEmotion == false)
		{
			animations.SetHighlightType(CharacterAnimations.HighlightType.TARGET);
			_targetIcon = this._hudUi.ShowEmotion("TARGET");
			isShowTargetEmotion = true;
		}
	}

	public void HideTargetEmotion()
	{
		if (_targetIcon != null)
		{
			_targetIcon.HideAndDestroy();
			isShowTargetEmotion = false;
		}
	}

	private void OnDestroy()
	{
		AllTheTags.onTagAdded -= OnTagAdded;
		AllTheTags.onTagRemoved -= OnTagRemoved;
	}

	/// <summary>
	/// The on tag added.
	/// </summary>
	/// <param name="go">
	/// The go.
	/// </param>
	/// <param name="tag">
	/// The tag.
	/// </param>
	private void OnTagAdded(GameObject go, string tag)
	{
		if (this.gameObject != go)
		{
			return;
		}

		if (tag == "REPORTED")
		{
			_reportedIcon = _hudUi.ShowEmotion("REPORTED");
		}

		if (tag == "SUSPECT" && _suspectIcon == null)
		{
			// SPECIAL characters never keep the SUSPECT tag. Removing it raises OnTagRemoved,
			// which finds no icon yet and does nothing.
			if (AllTheTags.HasTag(gameObject, "SPECIAL"))
			{
				AllTheTags.RemoveTag(this.gameObject, "SUSPECT");
				return;
			}

			_suspectIcon = _hudUi.ShowEmotion("SUSPECT");
		}
	}

	/// <summary>
	/// The on tag removed.
	/// </summary>
	/// <param name="go">
	/// The go.
	/// </param>
	/// <param name="tag">
	/// The tag.
	/// </param>
	private void OnTagRemoved(GameObject go, string tag)
	{
		if (this.gameObject != go)
		{
			return;
		}

		if (tag == "REPORTED")
		{
			if (_reportedIcon != null)
			{
				_reportedIcon.HideAndDestroy();
			}
		}

		if (tag == "SUSPECT")
		{
			if (_suspectIcon != null)
			{
				_suspectIcon.HideAndDestroy();
			}
		}
	}

	/// <summary>
	/// The destroy ui.
	/// </summary>
	public void DestroyUi()
	{
		Destroy(this._hudUi.gameObject);
	}

	public void ResetFloatingIcon()
	{
		if (this._hudUi != null)
		{
			this._hudUi.ResetFloatingIcon();
		}
	}
	
	public void ResetAll()
	{
		HideText();
		ResetEmotion();
		HideAwareEmotion();
		ResetFloatingIcon();
		HidePoliceEmotion();
		// Ends any noticing progress as not noticed.
		_hudUi.NoticingProgressOnEnd(false);
	}

	public void ShowWantedLevel()
	{
		_hudUi.wantedLevelCG.alpha = 1f;
	}

	public void HideWantedLevel()
	{
		_hudUi.wantedLevelCG.alpha = 0f;
	}

	public void UpdateWantedLevel(float progress)
	{
		_hudUi.UpdateWantedLevel(progress);
	}

	/// <summary>
	/// The alert emotion id.
	/// </summary>
	public enum AlertEmotionId
	{
		/// <summary>
		/// The reset.
		/// </summary>
		RESET,

		/// <summary>
		/// The alert red.
		/// </summary>
		ALERT_RED,

		/// <summary>
		/// The phone red.
		/// </summary>
		PHONE_RED,

		/// <summary>
		/// The phone yellow.
		/// </summary>
		PHONE_YELLOW,

		/// <summary>
		/// The alert yellow.
		/// </summary>
		ALERT_YELLOW
	}
}
