/*
 * Forwards the player-tagged object's entering and leaving of this trigger to the
 * SubwayTrainArrivalController on this object or one of its parents. Other colliders are ignored.
 */
using UnityEngine;

public class SubwayRoofTrigger : MonoBehaviour {
    SubwayTrainArrivalController arrivalController;
    void Awake() {
        // GetComponentInParent also searches this object itself. The result is looked up once here
        // and reused for every trigger event.
        arrivalController = GetComponentInParent<SubwayTrainArrivalController>();
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("PlayerCharacter")) {
            arrivalController.OnPlayerEnterRoofTrigger();
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag("PlayerCharacter")) {
            arrivalController.OnPlayerExitRoofTrigger();
        }
    }
}
