/*
 * Drives a cinematic camera through an Animator by firing named triggers for moves between the
 * street and a room, and plays a one-shot sound with each move. streetCameraPosition gates input:
 * SetDefaultCameraPosition sets it to 0, after which Update waits for any button from Rewired
 * player 0 or a left click and then calls CameraGoUp once. SetCameraTopPosition sets it to 2 and
 * fires the skip trigger instead. Entering and leaving the room fades the optional volumetric
 * light with DOTween.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Rewired;
using Assets.Scripts.Audio;
public class StreetCameraController : MonoBehaviour
{
    private Animator anim;

    public Action onCameraStartAction;

    public Camera camera;

    public Light VolumetricLight;

    /// <summary>
    /// Starts at -1, so Update ignores input until SetDefaultCameraPosition is called; the values 1
    /// and 2 also stop the input check.
    /// </summary>
    private int streetCameraPosition = -1;

    /// <summary>
    /// Makes the whoosh play only on the first CameraGoUp of this component's lifetime; later calls
    /// still fire the trigger and the callback.
    /// </summary>
    private bool _isSoundPlayed;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        // Replaces any Inspector value with the camera tagged MainCamera; if no such object exists
        // the lookup yields null and GetComponent throws.
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        _isSoundPlayed = false;
    }

    public void SetDefaultCameraPosition()
    {
        streetCameraPosition = 0;
    }

    public void SetCameraTopPosition()
    {
        streetCameraPosition = 2;
        anim.SetTrigger("SkipCamera");
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    // Update is called once per frame
    void Update ()
    {
        if (streetCameraPosition == 0 && (ReInput.players.GetPlayer(0).GetAnyButtonDown() || Input.GetMouseButtonDown(0)))
        {
            // Set before CameraGoUp so that a held or repeated press on later frames cannot fire
            // GoUp again.
            streetCameraPosition = 1;
            CameraGoUp();
        }
    }

    public void CheckForInputAndGoUp()
    {
    }

    public void CameraGoUp ()
    {
        if (!_isSoundPlayed)
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Whoosh);
        }

        _isSoundPlayed = true;
        anim.SetTrigger ("GoUp");
        if (onCameraStartAction != null)
        {
            onCameraStartAction.Invoke();
        }
    }

    public void CameraGoInRoom ()
    {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.MoveIn);
        anim.SetTrigger("GoInRoom");
        if (VolumetricLight!=null)
        {
            // Stops a fade still running from CameraGoOutRoom so the two tweens do not fight over
            // the intensity.
            VolumetricLight.DOKill();
            VolumetricLight.DOIntensity(0, 0.5f).SetEase(Ease.InSine).OnComplete(() => {
                VolumetricLight.gameObject.SetActive(false);
            });
        }
    }

    public void CameraTeleportInRoom ()
    {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.MoveIn);
        anim.SetTrigger("StartFromRoom");
    }

    public void CameraGoOutRoom ()
    {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.MoveIn);
        anim.SetTrigger("GoOutRoom");
        if (VolumetricLight!=null)
        {
            // Reactivated first because the fade in CameraGoInRoom deactivates the light when it
            // finishes; without this the light would stay off.
            VolumetricLight.gameObject.SetActive(true);
            VolumetricLight.DOKill();
            VolumetricLight.DOIntensity(12, 0.5f).SetEase(Ease.InSine);
        }
    }

    public void CameraGoLeft ()
    {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.MoveIn);
        anim.SetTrigger("GoLeft");
    }

    public void CameraGoRight ()
    {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.MoveIn);
        anim.SetTrigger("GoRight");
    }
}
