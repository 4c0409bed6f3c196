/*
 * Binds two Rewired players to the keyboard and joysticks, keeps those bindings in step as
 * controllers are plugged in or removed, and drives menu buttons, vibration and on-screen
 * controller prompts from the result. Init must run first: it fills the players array, loads
 * default maps and saved keyboard mappings, subscribes to the connect and disconnect events, gives
 * player 0 every free joystick and enables the "Default" maps. After that, each joystick connect
 * or disconnect calls ReAssignInputs, which shares out the keyboard and joysticks by game type.
 * Update compares each player's active controller type with activeControllers and refreshes
 * prompts only when that type changes. Finish removes the event handlers again.
 */
using Rewired;
using System;
using System.Linq;
using Ui.UiController;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class AppControllerInput : AppControllerBase {

    /// <summary>
    /// Fixed at two slots, and every loop in this class runs over this length, so 0 and 1 are the
    /// only valid player ids for the per-player methods.
    /// </summary>
    private Rewired.Player[] players = new Rewired.Player[2];
    /// <summary>
    /// Holds the last controller Update saw for each player. A null slot or a change of controller
    /// type triggers a prompt refresh for that player.
    /// </summary>
    public Rewired.Controller[] activeControllers = new Rewired.Controller[2];  
    
    public void Init() {
        Debug.Log(System.DateTime.Now.ToString("dd-MM-yyyy HH:mm"));
       
        for ( int i = 0; i < players.Length; i++ ) {
            players[i] = ReInput.players.GetPlayer(i);
            // Default joystick and keyboard maps are loaded for both players before
            // SaveKeyboardMappingPlayerPrefs.Load runs below.
            players[i].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
            players[i].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        }

        // Init needs a scene object named "InputController" that carries a
        // SaveKeyboardMappingPlayerPrefs component.
        GameObject.Find("InputController").GetComponent<SaveKeyboardMappingPlayerPrefs>().Load();

        // Setup controller connected / disconnected event handlers
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        // Unsubscribing before subscribing means a second Init call does not register the handlers
        // twice.
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        
        // With all set to true, player 0 takes every joystick that no player holds yet.
        AssignJoystickToPlayer(players[0], true);

        // Only the "Default" map category is switched on here. The "UI" category is toggled
        // separately through SetUIInputEnabled.
        SetGameInputEnabled(true);
        UpdateAllControllerPromptInfo();
    }

    /// <summary>
    /// Gives unassigned joysticks to the player and returns true if at least one was added.
    /// Joysticks any player already holds are skipped. Without all, the player stops taking
    /// joysticks once it holds one. Example: with two free joysticks and an empty player, all=false
    /// adds the first and skips the second because joystickCount is now 1, while all=true adds
    /// both.
    /// </summary>
    private bool AssignJoystickToPlayer( Rewired.Player player, bool all = false ) {
        var status = false;
        Debug.Log("AssignJoystickToPlayer jcount=" + ReInput.controllers.Joysticks.Count + " player=" + player.id );
        foreach ( var j in ReInput.controllers.Joysticks ) {
            Debug.Log("AssignJoystickToPlayer j=" + j.id + " name=" + j.name + " assigned="
                + ReInput.controllers.IsJoystickAssigned(j));
            if ( ReInput.controllers.IsJoystickAssigned(j) ) continue;
            
            // if player have joystic with name 'Unknown' - delete it
            if ( player.controllers.joystickCount > 0 && 
                player.controllers.Joysticks[0].name.Equals("Unknown") ) {
                // Only the player's first joystick is checked for the "Unknown" name. The check
                // runs before the count test, so a slot freed here can be filled by the current
                // joystick.
                player.controllers.RemoveController(player.controllers.Joysticks[0]);
            }

            Debug.Log("__1____AssignJoystickToPlayer player j count j=" + player.controllers.joystickCount);
            if ( player.controllers.joystickCount > 0 && !all ) continue;

            Debug.Log("__2__AssignJoystickToPlayer add contollr to player j=" + j.id);
            // With remove: true, Rewired takes the joystick from any other player holding it. Here
            // the joystick was unassigned at the check above.
            player.controllers.AddController(j, remove: true);
            status = true;
        }

        return status;
    }

    /// <summary>
    /// Привязывает контроллеры к игрокам
    /// </summary>
    private void AssignJoystick() {
        // Take each joystick that isn't assigned to a player yet and assign it to the next free player
        foreach ( Joystick j in ReInput.controllers.Joysticks ) {
            if ( ReInput.controllers.IsJoystickAssigned(j) ) continue; // joystick is already assigned to a Player

            // Find first free player and assign this joystick to them
            for ( int i = players.Length - 1; i >= 0; i-- ) {
                // Players are tried from the last index down to 0. Each call without all adds a
                // joystick only to a player that holds none.
                AssignJoystickToPlayer(players[i]);
            }
        }
    }

    /// <summary>
    /// Strips every joystick and the keyboard from every player in ReInput.players.Players, so
    /// afterwards no player holds any controller.
    /// </summary>
    public void ClearAllAssign() {
        foreach ( Rewired.Player player in ReInput.players.Players ) {
            foreach ( Joystick j in ReInput.controllers.Joysticks ) {
                player.controllers.RemoveController(j);
            }

            player.controllers.RemoveController(player.controllers.Keyboard);
        }
    }
    
    /// <summary>
    /// In single-player, everything is cleared, then player 0 gets every free joystick plus the
    /// keyboard. Otherwise player 0 gets the keyboard, player 1 loses it, and the number of
    /// joysticks decides the rest.
    /// </summary>
    public void ReAssignInputs() {
        if ( AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single ) {
            ClearAllAssign();
            AssignJoystickToPlayer(players[0], true);
            players[0].controllers.AddController(ReInput.controllers.Keyboard, remove: false);
        } else {
            var jCount = ReInput.controllers.Joysticks.Count;
            
            players[0].controllers.AddController(ReInput.controllers.Keyboard, remove: false);
            players[1].controllers.RemoveController(players[1].controllers.Keyboard);

            // With exactly one joystick, if player 0 already holds it, the keyboard moves to
            // player 1 so each player has one device. Otherwise player 1 tries to take the
            // joystick.
            if ( jCount == 1 ) {
                if ( players[0].controllers.joystickCount > 0 ) {
                    players[0].controllers.RemoveController(players[0].controllers.Keyboard);
                    players[1].controllers.AddController(ReInput.controllers.Keyboard, remove: false);
                } else {
                    AssignJoystickToPlayer(players[1]);
                }
            } else if ( jCount >= 1 ) {
                // This branch is reached only with two or more joysticks, because exactly one is
                // handled above. Player 0 keeps the keyboard and each player is offered one free
                // joystick, player 0 first. With no joysticks neither branch runs and player 0
                // keeps only the keyboard.
                players[1].controllers.RemoveController(players[0].controllers.Keyboard);
                players[0].controllers.AddController(ReInput.controllers.Keyboard, remove: false);
                AssignJoystickToPlayer(players[0]);
                AssignJoystickToPlayer(players[1]);
            }
        }
    }
    
    /// <summary>
    /// Vibrates only the player's first joystick, and only if that joystick supports vibration. A
    /// player with no joystick is ignored.
    /// </summary>
    public void SetVibtation( int playerID , float leftMotor, float rightMotor, float leftMotorDuration, float rightMotorDuration ) {
        var joystick = players[playerID].controllers.Joysticks.FirstOrDefault();
        if ( joystick != null && joystick.supportsVibration) {
			joystick.SetVibration( leftMotor, rightMotor, leftMotorDuration, rightMotorDuration );
		}
    }

    public void StartVibration( int playerID , float leftMotor, float rightMotor ) {
        var joystick = players[playerID].controllers.Joysticks.FirstOrDefault();
        if ( joystick != null && joystick.supportsVibration) {
			joystick.SetVibration( leftMotor, rightMotor);
		}
    }

    /// <summary>
    /// Stops only the player's first joystick, while StopAllVibration reaches every joystick of
    /// both players.
    /// </summary>
    public void StopVibration( int playerID ) {
        var joystick = players[playerID].controllers.Joysticks.FirstOrDefault();
        if ( joystick != null && joystick.supportsVibration) {
            joystick.StopVibration();
		}
    }
    
    public void StopAllVibration() {
        for ( int i = 0; i < players.Length; i++ )
            foreach ( var joystick in players[i].controllers.Joysticks )
                if (joystick.supportsVibration) {
                    joystick.StopVibration();
                }
    }

    /// <summary>
    /// Applies the same vibration and durations to players 0 and 1 through the per-player overload.
    /// </summary>
    public void SetVibtation(float leftMotor,float rightMotor,float leftMotorDuration, float rightMotorDuration) {
        for ( int i = 0; i < players.Length; i++ )
            SetVibtation(i, leftMotor, rightMotor, leftMotorDuration, rightMotorDuration);
    }

    /// <summary>
    /// Prefers the player's last active controller. If there is none, it falls back to the first
    /// joystick, then to the keyboard. Update still checks the result for null.
    /// </summary>
    public Controller GetActiveController(int playerID) {
        Controller res = null;   
        res = players[playerID].controllers.GetLastActiveController();
        if ( res == null ) {
            if( players[playerID].controllers.joystickCount > 0 ) {
                res = players[playerID].controllers.Joysticks.FirstOrDefault();
            } else {
                res = players[playerID].controllers.Keyboard;    
            }
        }
        return res;
    }
    public void Update() {
        if ( !appController.initialized )
            return;

        // Menu and back buttons are read from player 0 only. At most one of them is handled per
        // frame, and menu wins.
        if ( players[0].GetButtonDown("UIMenu") ) {
            Debug.Log("UIMenu");
            UiController.instance.ProcessMenuPressed();
        } else if ( players[0].GetButtonDown("UIGoBack")) {
            Debug.Log("UIGoBack");
            UiController.instance.ProcessBackPressed();
        }
        
        // render icons
        for ( int i = 0; i < players.Length; i++ ) {
            var controller = GetActiveController(i);
            if ( controller == null )
                continue;

            // Compares controller types, not instances. Switching between two joysticks causes no
            // refresh, while switching between keyboard and joystick does.
            if ( activeControllers[i] == null || controller.type != activeControllers[i].type ) {
                activeControllers[i] = controller;
                UpdateControllerPromptInfo(i);
            } 
        }
    }
    
    /// <summary>
    /// Connections of any other controller type are ignored. A new joystick triggers a full
    /// reassignment and a prompt refresh for both players.
    /// </summary>
    private void OnControllerConnected( ControllerStatusChangedEventArgs args ) {
        Debug.Log("OnControllerConnected id=" + args.controllerId + "  type="+args.controllerType+ " name=" + args.name);
        if ( args.controllerType != ControllerType.Joystick ) return;
        ReAssignInputs();
        UpdateAllControllerPromptInfo();
    }

    /// <summary>
    /// Unlike connect, this handler refreshes prompts for any controller type, while reassignment
    /// happens only for joysticks.
    /// </summary>
    private void OnControllerDisconnected( ControllerStatusChangedEventArgs obj ) {
        Debug.Log("OnControllerDisconnected id=" + obj.controllerId + "  type="+obj.controllerType+ " name=" + obj.name);
        if ( obj.controllerType == ControllerType.Joystick ) {
            ReAssignInputs();
        }
        UpdateAllControllerPromptInfo();
    }

    /// <summary>
    /// SubwayController prompts are updated only when that instance exists. UiController.instance
    /// is used without that check.
    /// </summary>
    public void UpdateControllerPromptInfo( int playerID) {
        UiController.instance.UpdateControllerPrompt(playerID);
        if ( SubwayController.Instance != null )
            SubwayController.Instance.UpdateControllerPrompt(playerID);
    }

    public void UpdateAllControllerPromptInfo() {
        for ( int i = 0; i < players.Length; i++ ) {
            UpdateControllerPromptInfo(i);
        }
    }
    
    /// <summary>
    /// Toggles the "Default" map category for both players. SetUIInputEnabled does the same for
    /// "UI", and the two categories are independent of each other.
    /// </summary>
    public void SetGameInputEnabled( bool enabled ) {
        for ( int i = 0; i < players.Length; i++ ) {
            players[i].controllers.maps.SetMapsEnabled(enabled, "Default");
        }
    }

    public void SetUIInputEnabled( bool enabled ) {
        for ( int i = 0; i < players.Length; i++ ) {
            players[i].controllers.maps.SetMapsEnabled(enabled, "UI");
        }
    }
    
    /// <summary>
    /// Pairs with Init. Until this runs, the static ReInput events keep calling this instance's
    /// handlers.
    /// </summary>
    public void Finish() {
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }
}
