/*
 * When something enters this trigger, a player-tagged object starts the player beacon's transfer
 * to another line, and any other object makes the actor pool take back the boss actor. Each branch
 * has its own flag, which blocks repeats of that branch for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubwayPlayerTransitToStation : MonoBehaviour {
    public GameObject spawnPosition;
    public BoxCollider collider;
    bool isEnterBoss, isEnterPlayer;

    void Awake() {
        // The public field is overwritten here with this object's BoxCollider, which is then
        // passed to TransferToOtherLine.
        collider = GetComponent<BoxCollider>();
    }

    void OnTriggerEnter(Collider other) {
        ActivateInteraction(other.gameObject.CompareTag("PlayerCharacter"));
    }

    void ActivateInteraction(bool isPlayer) {
        Debug.Log("SubwayTransitToStation");
        if (isPlayer && !isEnterPlayer) {
            isEnterPlayer = true;
            StartCoroutine(SubwayController.Instance.playerBeacon.TransferToOtherLine(spawnPosition, collider));
            StartCoroutine(ChangeIsEnterPlayer());
        }

        // Any collider without the PlayerCharacter tag is treated as the boss.
        if (!isPlayer && !isEnterBoss) {
            isEnterBoss = true;
            SubwayActorPool.Instance.ReturnBossActor();
            StartCoroutine(ChangeIsEnterBoss());
        }
    }

    /// <summary>
    /// Re-arms the player branch after one second of scaled game time.
    /// </summary>
    IEnumerator ChangeIsEnterPlayer() {
        yield return new WaitForSeconds(1);
        isEnterPlayer = false;
    }

    IEnumerator ChangeIsEnterBoss() {
        yield return new WaitForSeconds(1);
        isEnterBoss = false;
    }
}
