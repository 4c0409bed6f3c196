/*
 * Shared base of the player character components. RequireComponent keeps the listed siblings on
 * the same GameObject, and Init caches references to them, so each component can reach the others.
 * In single player Init also takes CharacterType from the current save; in other modes the
 * serialized value, None by default, is kept. A CharacterSpecialStatus is added when none is set.
 */
using Assets.Scripts.Characters;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using UnityEngine;

[RequireComponent(typeof(PlayerCharacter))]
[RequireComponent(typeof(PlayerCharacterInput))]
[RequireComponent(typeof(PlayerCharacterMotor))]
[RequireComponent(typeof(PlayerCharacterMovement))]
[RequireComponent(typeof(PlayerChacracterSensor))]
[RequireComponent(typeof(PlayerCharacterActions))]
public abstract class PlayerCharacterBase : CharacterBase {
	[HideInInspector]
	public PlayerCharacter playerCharacter;
	[HideInInspector]
	public PlayerCharacterInput input;
	[HideInInspector]
	public PlayerCharacterMovement movement;
	[HideInInspector]
	public PlayerCharacterMotor motor;
	[HideInInspector]
	public PlayerChacracterSensor sensor;
	[HideInInspector]
	public PlayerCharacterActions actions;
	[HideInInspector]
	public PlayerCharacterAimArrow aimer;
	[HideInInspector]
	public Liftable liftable;

	public int playerID;
	/// <summary>
	/// Each component instance holds its own copy; Init overwrites it from the save only in single
	/// player.
	/// </summary>
	public EpisodeController.CharacterTypeE CharacterType = EpisodeController.CharacterTypeE.None;

	public override void Init() {
		base.Init();

		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
		{
			CharacterType = AppController.instance.saveGame.GetCurrentSaveGameData().GetPlayerType();
		}

		playerCharacter = GetComponent<PlayerCharacter>();
		input = GetComponent<PlayerCharacterInput>();
		aimer = GetComponent<PlayerCharacterAimArrow>();
		// The aimer is told its owner as soon as it is found.
		aimer.PlayerOwner = this;
		motor = GetComponent<PlayerCharacterMotor>();
		movement = GetComponent<PlayerCharacterMovement>();
		if(specStatus == null) {
			specStatus = gameObject.AddComponent<Assets.Scripts.Characters.Shared.CharacterSpecialStatus>();
		}
		sensor = GetComponent<PlayerChacracterSensor>();
		actions = GetComponent<PlayerCharacterActions>();
		liftable = GetComponent<Liftable>();
	}
}
