/*
 * Wraps the Rewired player for playerID and turns its action ids into the queries gameplay uses.
 * UpdateState runs first in PlayerCharacter.Update and refreshes inControll from
 * EpisodeController's gameplay-blocked state; while blocked, most getters return false or zero.
 * Movement and look axes are flipped per player by the invert options. The menu and jump getters,
 * IsSecondAxisActive and the button part of GetAny read the device without that gate.
 */
using UnityEngine;
using Rewired;

public class PlayerCharacterInput : PlayerCharacterBase {
	/// <summary>
	/// Rewired action ids passed straight to the player's button and axis queries.
	/// </summary>
	private const int ActionMovementHorizontal = 0;
	private const int ActionMovementVertical = 1;
	private const int ActionUse = 3;
	private const int ActionUseItem = 9;
	private const int ActionPickUp = 11;
	private const int ActionItem0 = 12;
	private const int ActionItem1 = 13;
	private const int ActionItem2 = 14;
	private const int ActionItem3 = 15;
	private const int ActionSprint = 16;
	private const int ActionDance = 26;
	private const int ActionXray = 27;
	private const int ActionUseSkill = 28;
	private const int ActionAim = 29;
	private const int ActionAimVertical = 30;
	private const int ActionAimHorizontal = 31;

	private Player player;
	/// <summary>
	/// False while gameplay is blocked; only UpdateState changes it, once per frame.
	/// </summary>
	private bool inControll = true;

	public override void Init() {
		base.Init();

		// Get the Rewired Player object for this player.
		player = ReInput.players.GetPlayer(playerID);
	}

	public void UpdateState() {
		inControll = !EpisodeController.instance.IsGameplayBlocked();
	}

	public float GetVerticalAxis() {
		Vector2 inverSettings = InvertSettings(playerID);
		// Raw axis times the per-player sign, e.g. inverted Y turns a full-up 1 into -1.
		return !inControll ? 0 : player.GetAxisRaw(ActionMovementVertical) * inverSettings.y;
	}

	public float GetHorizontalAxis() {
		Vector2 inverSettings = InvertSettings(playerID);
		return !inControll ? 0 : player.GetAxisRaw(ActionMovementHorizontal) * inverSettings.x;
	}

	public float GetVerticalLookAxis() {
		Vector2 inverSettings = InvertSettings(playerID);
		return !inControll ? 0 : player.GetAxisRaw(ActionAimVertical) * inverSettings.y;
	}

	public float GetHorizontalLookAxis() {
		Vector2 inverSettings = InvertSettings(playerID);
		return !inControll ? 0 : player.GetAxisRaw(ActionAimHorizontal) * inverSettings.x;
	}

	public bool IsSecondAxisActive() {
		// The look stick counts only while aim is not held and either look axis has been active
		// for over 0.01 s.
		return !player.GetButton(ActionAim) && (player.GetAxisTimeActive(ActionAimVertical) > 0.01f || player.GetAxisTimeActive(ActionAimHorizontal) > 0.01f);
	}

	public bool GetSprint() {
		return inControll && player.GetButton(ActionSprint);
	}

	public Vector3 GetTotalInput() {
		if(!inControll)
			return Vector3.zero;

		return new Vector3(GetHorizontalAxis(), 0, GetVerticalAxis());
	}

	public Vector3 GetTotalLookInput() {
		if(!inControll)
			return Vector3.zero;

		return new Vector3(GetHorizontalLookAxis(), 0, GetVerticalLookAxis());
	}

	public float GetCurrentInputSpeed() {
		if (inControll) {
			var inp = new Vector2(GetHorizontalAxis(), GetVerticalAxis());
			// Magnitude of the raw pair, so full diagonal input gives about 1.41, not 1.
			return inp.magnitude;
		}

		return 0;
	}

	// MENU

	public bool GetContinue () {
		// The menu and jump queries use action names and ignore inControll, so they respond while
		// gameplay is blocked.
		return player.GetButtonDown("UISubmit");
	}

	public bool GetMenu () {
		return player.GetButtonDown("UIMenu");
	}

	public bool IsJump() {
		return player.GetButtonDown("Jump");
	}

	// INTERACTION

	public bool GetUse() {
		return inControll && player.GetButtonDown(ActionUse);
	}

	public bool GetUseHold() {
		return inControll && player.GetButton(ActionUse);
	}

	public bool GetUseButtonUp() {
		return inControll && player.GetButtonUp(ActionUse);
	}

	public bool GetCraftPressed() {
		// Stays true on every frame once use has been held longer than 1 s.
		return inControll && player.GetButtonTimePressed(ActionUse) > 1f;
	}

	public bool GetDance() {
		return inControll && player.GetButton(ActionDance);
	}

	public bool GetXray() {
		return inControll && player.GetButton(ActionXray);
	}

	public bool GetUseSkill() {
		return inControll && player.GetButtonDown(ActionUseSkill);
	}

	public bool GetAcselerationFront() {
		// Same button as the skill, but read as held rather than just pressed.
		return inControll && player.GetButton(ActionUseSkill);
	}

	public bool GetUseSkillEnd() {
		return inControll && player.GetButtonUp(ActionUseSkill);
	}

	public bool GetAim() {
		return inControll && player.GetButton(ActionAim);
	}

	public bool GetAimEnd() {
		return inControll && player.GetButtonUp(ActionAim);
	}

	public bool GetUseItem() {
		return inControll && player.GetButtonDown(ActionUseItem);
	}

	public bool GetPickUp() {
		return inControll && player.GetButtonDown(ActionPickUp);
	}

	public bool GetItem0Selected() {
		return inControll && player.GetButtonDown(ActionItem0);
	}

	public bool GetItem1Selected() {
		return inControll && player.GetButtonDown(ActionItem1);
	}

	public bool GetItem2Selected() {
		return inControll && player.GetButtonDown(ActionItem2);
	}

	public bool GetItem3Selected() {
		return inControll && player.GetButtonDown(ActionItem3);
	}

	public bool GetAny() {
		// Any button, or a movement axis beyond ±0.1; buttons ignore inControll, while the axes
		// read zero when gameplay is blocked.
		return player.GetAnyButton() || GetAnyAxis();
	}

	private bool GetAnyAxis() {
		return GetVerticalAxis() > 0.1f || GetVerticalAxis() < -0.1f || GetHorizontalAxis() > 0.1f || GetHorizontalAxis() < -0.1f;
	}

	/// <summary>
	/// An invert option above zero gives -1 for that axis; playerID 0 uses player 1's options and
	/// any other id uses player 2's.
	/// </summary>
	private Vector2 InvertSettings(int playerID) {
		var player1HorizontalInverSetting = AppController.instance.context.options.values.player1InverX;
		var player2HorizontalInverSetting = AppController.instance.context.options.values.player2InverX;
		
		var player1VerticalInverSetting = AppController.instance.context.options.values.player1InverY;
		var player2VerticalInverSetting = AppController.instance.context.options.values.player2InverY;
		
		var horizontalSettings = 1;
		var verticalSettings = 1;
		
		if(playerID == 0) {
			horizontalSettings = player1HorizontalInverSetting > 0 ? -1 : 1;
			verticalSettings = player1VerticalInverSetting > 0 ? -1 : 1;
		} else {
			horizontalSettings = player2HorizontalInverSetting > 0 ? -1 : 1;
			verticalSettings = player2VerticalInverSetting > 0 ? -1 : 1;
		}

		return new Vector2(horizontalSettings, verticalSettings);
	}
}
