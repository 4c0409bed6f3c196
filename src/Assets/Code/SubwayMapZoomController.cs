/*
 * Switches a subway map UI between a small masked window and a full zoomed-in view, and fades its
 * content in and out. Awake records the RectTransform's default anchors and pivot so that zooming
 * out can restore them. ShowMap and HideMap tween the child CanvasGroup's alpha over 0.2 seconds
 * with DOTween. ZoomIn and ZoomOut act only while the map is shown and in the opposite zoom state,
 * and they apply their changes at the end of the frame through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SubwayMapZoomController : MonoBehaviour {
    public Image smallMapBg;
    public Image bigMapMapBg;
    public Image scrollableBg;
    public GameObject zoomHelp;

    bool isShown;
    bool isZoomIn;
    /// <summary>
    /// Captured in Awake before any zoom changes them. ZoomOutCor writes them back.
    /// </summary>
    Vector2 defAnchorMin, defAnchorMax, defPivot;
    RectTransform rect;
    Mask mask;
    Image maskImage;
    CanvasGroup cg;

    void Awake() {
        rect = GetComponent<RectTransform>();
        mask = GetComponent<Mask>();
        maskImage = GetComponent<Image>();
        smallMapBg.enabled = false;
        defAnchorMin = rect.anchorMin;
        defAnchorMax = rect.anchorMax;
        defPivot = rect.pivot;
        cg = GetComponentInChildren<CanvasGroup>();
        zoomHelp.SetActive(false);
    }

    public void ShowMap() {
        isShown = true;
        smallMapBg.enabled = true;
        bigMapMapBg.enabled = false;
        scrollableBg.enabled = true;

        zoomHelp.SetActive(true);

        DOTween.To(() => cg.alpha, x => cg.alpha = x, 1, 0.2f);
    }

    /// <summary>
    /// HideMap leaves the zoom state as it is. A map hidden while zoomed in keeps isZoomIn true,
    /// and ZoomIn and ZoomOut both return early until ShowMap is called again.
    /// </summary>
    public void HideMap() {
        isShown = false;
        smallMapBg.enabled = false;
        zoomHelp.SetActive(false);
        DOTween.To(() => cg.alpha, x => cg.alpha = x, 0, 0.2f);
    }

    public void ZoomIn() {
        if (!isShown || isZoomIn) {
            return;
        }
        StartCoroutine(ZoomInCor());
    }

    IEnumerator ZoomInCor() {
        yield return new WaitForEndOfFrame();

        isZoomIn = true;
        // Centre anchors and pivot make the map lay out around the parent's centre. Turning off
        // the Mask and its Image lets the whole map show instead of the clipped window.
        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.pivot = new Vector2(0.5f, 0.5f);
        mask.enabled = false;
        maskImage.enabled = false;
        smallMapBg.enabled = false;
        bigMapMapBg.enabled = true;
        scrollableBg.enabled = false;
        zoomHelp.SetActive(false);
    }

    public void ZoomOut() {
        if (!isShown || !isZoomIn) {
            return;
        }

        StartCoroutine(ZoomOutCor());
    }

    IEnumerator ZoomOutCor() {
        yield return new WaitForEndOfFrame();
        isZoomIn = false;
        rect.anchorMin = defAnchorMin;
        rect.anchorMax = defAnchorMax;
        rect.pivot = defPivot;
        mask.enabled = true;
        maskImage.enabled = true;
        smallMapBg.enabled = true;
        bigMapMapBg.enabled = false;
        scrollableBg.enabled = true;
        zoomHelp.SetActive(true);
    }

    public bool IsZoomedIn() {
        return isZoomIn;
    }
}
