/*
 * Moves the map so that it follows the player beacon. UpdateMapAlignemt shifts the map once by the
 * beacon's local position. After that, Update keeps shifting the map opposite to the beacon's
 * speed vector every frame, except while the map is zoomed in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SubwayScrollMapToFollowPlayer : MonoBehaviour {
    public Image mapImage;

    public PlayerBeacon playerBeakon;
    Vector3 defPos;
    /// <summary>
    /// Stays 1 here, so map offsets are in the beacon's own local units.
    /// </summary>
    float scalefactor = 1;

    void Awake() {
        defPos = gameObject.transform.localPosition;
    }

    public void UpdateMapAlignemt() {
        Debug.Log("playerBeakon pos=" + playerBeakon.transform.position + " locpos=" + playerBeakon.transform.localPosition);
        Debug.Log("gameObject pos" + gameObject.transform.position + " locpos=" + gameObject.transform.localPosition);
        gameObject.transform.localPosition -= playerBeakon.transform.localPosition * scalefactor;
        Debug.Log("gameObject final pos" + gameObject.transform.position + " locpos=" + gameObject.transform.localPosition);
    }

    private void Update() {
        if (SubwayController.Instance.mapZoomController.IsZoomedIn()) {
            return;
        }
        
        Vector3 offset = playerBeakon.GetNextStationSpeedVectorLocalPos();
        // Moving against the beacon's motion keeps the beacon in place on screen. For example, an
        // offset of (10,0,0) at a deltaTime of 0.02 s moves the map by -0.2 on x.
        transform.localPosition += -offset * Time.deltaTime * scalefactor;
    }

    public void ResetPos() {
        gameObject.transform.localPosition = Vector3.zero;
    }
}
