/*
 * Chooses which camera handler the active game camera follows. Active handlers are kept sorted by
 * descending priority. In each LateUpdate, the first of them, or the default when none is active,
 * becomes the target that the camera moves toward.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class EpisodeControllerCameras : EpisodeControllerBase
{
    [ReadOnly]
    public GameCamera currentCamera;

    public CameraHandler defaultHandler;
    [ReadOnly]
    public List<CameraHandler> activeHandlers;

    private CameraHandler currentHandler;


    /// <summary>
    /// LateUpdate runs after all Update calls, so handler changes made during this frame are
    /// followed in the same frame.
    /// </summary>
    public void LateUpdate()
    {
        ProcessHandlers();

        if (currentCamera != null)
        {
            currentCamera.MoveToHandler(currentHandler);
        }
    }

    /// <summary>
    /// Requires locations to be initialized, because it reads the current location's camera.
    /// currentHandler is set before SwitchGameCamera so the camera teleports to the default
    /// handler.
    /// </summary>
    public void Init()
    {
        currentCamera = locations.currentLocation.locationCamera;
        currentCamera.bokeh.Reset();

        currentHandler = defaultHandler;
        defaultHandler.Init();
		SwitchGameCamera(currentCamera);
        UpdatePostprocessingState();
    }

    void UpdatePostprocessingState()
    {
        var postProcess = currentCamera.cam.gameObject.GetComponent<PostProcessingBehaviour>();
        if(postProcess != null)
        {
            // Post-processing is enabled only when the option value is exactly 1.
            postProcess.enabled = AppController.instance.context.options.values.postprocess == 1;
        }
    }

    /// <summary>
    /// Sorting after each change keeps the highest priority first, and because OrderByDescending is
    /// stable, equal priorities keep their activation order. Adding the same handler twice keeps
    /// two entries, and Remove drops only one.
    /// </summary>
    public void ActivateCameraHandler(CameraHandler handler)
    {
        handler.Init();
        activeHandlers.Add(handler);
        activeHandlers = activeHandlers.OrderByDescending(h => h.priority).ToList();
    }
    public void DeactivateCameraHandler(CameraHandler handler)
    {
        activeHandlers.Remove(handler);
        activeHandlers = activeHandlers.OrderByDescending(h => h.priority).ToList();
    }
    public void SwitchGameCamera(GameCamera newGameCamera)
    {
        if (currentCamera != null)
        {
            currentCamera.Deactivate();
        }
    
        currentCamera = newGameCamera;
        newGameCamera.Activate();
        newGameCamera.TeleportToHandler(currentHandler);
    }

    void ProcessHandlers()
    {
        if (activeHandlers.Count > 0)
        {
            currentHandler = activeHandlers.First();
        }
        else
        {
            currentHandler = defaultHandler;
        }
    }

    public void ZoomCurrentCamera(float time)
    {
        if (currentCamera != null)
            currentCamera.StartZoom(5f, false);
    }
    public void UnzoomCurrentCamera()
    {
        if (currentCamera != null)
            currentCamera.UnZoom();
    }
}
