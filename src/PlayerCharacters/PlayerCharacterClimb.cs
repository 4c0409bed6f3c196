/*
 * Lets the character climb ladders. Entering a trigger tagged "Ladder" turns off PlayerMove, makes
 * the Rigidbody kinematic and sets the "Climbing" animator bool. While climbing, the vertical axis
 * moves the transform straight up or down. Pressing Jump or leaving the trigger stops climbing and
 * blocks new climbs for about half a second.
 */
using UnityEngine;
using System.Collections;
using Rewired.ControllerExtensions;

public class PlayerCharacterClimb : MonoBehaviour {
    PlayerMove playerMove;
    CharacterMotor characterMotor;
    Rigidbody playerRB;
    bool ClimbingLadder;
    /// <summary>
    /// Cooldown flag, cleared on every stop and set again by CanClimbAgain.
    /// </summary>
    bool CanClimbLadder;
    public float ClimbingSpeed = 10f;

    void Start() {
        playerMove = GetComponent<PlayerMove>();
        characterMotor = GetComponent<CharacterMotor>();
        playerRB = GetComponent<Rigidbody>();
        ClimbingLadder = false;
        CanClimbLadder = true;
    }

    void Update() {
        if (ClimbingLadder) {
            float UpDown = Input.GetAxisRaw("Vertical");
            Vector3 PlayerMovement = new Vector3(0, UpDown * ClimbingSpeed, 0);
            // Moves in world space without physics; axis 1 with speed 10 gives 10 units per second
            // upward.
            transform.Translate(PlayerMovement * Time.deltaTime, Space.World);

            if (Input.GetButtonDown("Jump")) {
                StopClimbingLadder();
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (!CanClimbLadder) {
            return;
        }
        if (other.gameObject.tag == "Ladder" && CanClimbLadder) {
            ClimbingLadder = true;
            playerMove.enabled = false;
            // A kinematic body is not pulled down by gravity while on the ladder.
            playerRB.isKinematic = true;
            playerMove.animator.SetBool("Climbing", true);
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Ladder") {
            StopClimbingLadder();
        }
    }

    void StopClimbingLadder() {
        // Leaving the trigger after jumping off calls this again and restarts the cooldown.
        CanClimbLadder = false;
        ClimbingLadder = false;
        playerMove.enabled = true;
        playerRB.isKinematic = false;
        playerMove.animator.SetBool("Climbing", false);
        StartCoroutine(CanClimbAgain());
    }

    IEnumerator CanClimbAgain() {
        yield return StartCoroutine(Wait(.5f));
        CanClimbLadder = true;
    }

    IEnumerator Wait(float duration) {

        // Waits frame by frame, adding deltaTime, until the elapsed time reaches the duration.
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
            yield return 0;
    }


}
