/*
 * Drives a child Camera: it eases or snaps to a CameraHandler, applies zoom and shake, keeps the
 * view within the current location's borders and sets brightness through post-processing colour
 * grading. Awake finds the camera and effect components, leaves the camera disabled until
 * Activate, and records the rest position used by shake. Each Update applies constant shake as a
 * floor, jitters the camera's local position while intensity is above zero and decays it. A driver
 * calls MoveToHandler each frame or TeleportToHandler to snap; both end by casting screen corners
 * onto the ground plane and shifting the rig back inside the borders.
 */
using Kino;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.PostProcessing;

public class GameCamera : MonoBehaviour
{
    [HideInInspector] public Camera cam;

    private float _intensity;
    private float _zoom;
    private bool _tutorial;
    private Transform _cameraTransform;
    private Vector3 _startPosition;
    /// <summary>
    /// Current field of view being eased toward MaxZoomLerp minus the requested zoom.
    /// </summary>
    private float _curentZoomLerp = 25f;
    public float MaxZoomLerp = 25f;
    private float _startFoV = 25f;
    /// <summary>
    /// While true, the rig sits directly on the handler; it is cleared by tutorial zoom and set
    /// again once the rig has eased back.
    /// </summary>
    private bool lockCamera = true;
    private float _constantShakeIntensity = 0;
    private Plane _hPlane;
    private VolumetricLightRenderer _volumetric;
    public Bokeh bokeh;

    public VisibilityCameraEffect visibilityCameraEffect;
    public PolicePresenseCameraEffect policePresenceCameraEffect;
    public WinScreenCameraEffect winScreenCameraEffect;
    public DangerCameraEffect dangerCameraEffect;
    public Brightness brightness;

    private PostProcessingBehaviour postProcessingBehaviour;

    private Vector3 curPos;

    public void Awake()
    {
        // Uses an already assigned cam, otherwise the first Camera in children; without one, Awake
        // returns before any other setup.
        if (cam == null)
        {
            cam = GetComponentInChildren<Camera>();
        }

        if (cam == null)
        {
            Debug.LogWarning("No camera found on gameobject " + gameObject.name + " or in one of his children.");
            return;
        }

        bokeh = cam.GetComponent<Bokeh>();
        postProcessingBehaviour = cam.GetComponent<PostProcessingBehaviour>();

        Deactivate();

        // Guarantees a VolumetricLightRenderer exists; one added here starts disabled.
        InitVolumetric();

        _intensity = 0f;

        _cameraTransform = cam.transform;
        // The camera's local position at start is the rest point that shake offsets from and
        // StopShake returns to.
        _startPosition = _cameraTransform.localPosition;
        // Horizontal ground plane through the origin, used to find where screen corners hit the
        // ground.
        _hPlane = new Plane(Vector3.up, Vector3.zero);

        visibilityCameraEffect = GetComponent<VisibilityCameraEffect>();
        policePresenceCameraEffect = GetComponent<PolicePresenseCameraEffect>();
        // Danger and win-screen effects are created if absent; the visibility and police effects
        // must already be on this object because Init is called on them.
        dangerCameraEffect = this.GetOrCreateComponent<DangerCameraEffect>();
        winScreenCameraEffect = this.GetOrCreateComponent<WinScreenCameraEffect>();
        CheckBrightnessComponent();

        visibilityCameraEffect.Init(this);
        policePresenceCameraEffect.Init(this);
        dangerCameraEffect.Init(this);
        winScreenCameraEffect.Init(this);

    }

    void InitVolumetric()
    {
        _volumetric = cam.GetComponentInChildren<VolumetricLightRenderer>();

        if (_volumetric == null)
        {
            _volumetric = cam.gameObject.AddComponent<VolumetricLightRenderer>();
            _volumetric.enabled = false;
        }
    }

    public VolumetricLightRenderer GetVolumetric(){
        return _volumetric;
    }

    private void Update()
    {
        // Constant shake acts as a lower bound for intensity each frame.
        AddShake(_constantShakeIntensity);
        if (_intensity > 0)
        {
            _cameraTransform.localPosition = _startPosition + Random.insideUnitSphere * _intensity;
            // Each frame keeps about 70% of the intensity, for example 1.0, then 0.7, then 0.49.
            _intensity = Mathf.Lerp(_intensity, 0, 0.3f);
            CheckBrightnessComponent();
        } else {
            // Once intensity is zero, the camera is reset to its rest position every frame.
            StopShake();
        }
    }

    public void Activate()
    {
        cam.enabled = true;
    }

    public void Deactivate()
    {
        cam.enabled = false;
    }

    public void MoveToHandler(CameraHandler currentHandler)
    {
        transform.position = currentHandler.transform.position;
        // The field of view moves 2% of the way per call toward MaxZoomLerp minus zoom; with 25
        // and a zoom of 5, the target is 20 and the first step from 25 gives 24.9.
        _curentZoomLerp = Mathf.Lerp(_curentZoomLerp, MaxZoomLerp - _zoom, 0.02f);
        cam.fieldOfView = _curentZoomLerp;
        cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, currentHandler.transform.rotation, 0.1f);

        // Tutorial zoom eases the rig toward a point 8 units along x from the handler. After it
        // ends, the unlocked branch eases back and locks within 0.1 units. While locked, curPos
        // follows the snapped position so the next ease starts from there.
        if (_tutorial)
        {
            lockCamera = false;
            curPos = Vector3.Lerp(curPos,
                new Vector3(currentHandler.transform.position.x + 8,
                currentHandler.transform.position.y, currentHandler.transform.position.z), 1f * Time.deltaTime);


            transform.position = curPos;
        }
        else if (!lockCamera){
            curPos = Vector3.Lerp(curPos,
                currentHandler.transform.position, 1f*Time.deltaTime);
            
            
                transform.position = curPos;
            
            if (Vector3.Distance(curPos, currentHandler.transform.position) < 0.1){
                lockCamera = true;
            }
        }
        else {
            curPos = transform.position;
        }
        ValidateAndFixPosition();
    }

    public void TeleportToHandler(CameraHandler currentHandler)
    {
        // Snaps position and rotation without easing, then clamps to the borders.
        transform.position = currentHandler.transform.position;
        cam.transform.rotation = currentHandler.transform.rotation;
        ValidateAndFixPosition();
    }

    public void ShowDanger(){
        dangerCameraEffect.ShowDanger();
    }

    public void ShowShadow(){
        winScreenCameraEffect.ShowShadow();
    }

    public void ShowSuccess()
    {
        winScreenCameraEffect.ShowSuccess();
    }

    public void Shake(float intensity)
    {
        // Shake replaces the current intensity, whereas AddShake only raises it to the larger
        // value.
        StopShake();
        _intensity = intensity;
    }

    public void StartZoom(float zoom, bool tutorial = false)
    {
        _zoom = zoom;
        _tutorial = tutorial;
    }

    public void UnZoom()
    {
        _zoom = 0;
        _tutorial = false;
    }

    public void AddShake(float intensity)
    {
        if (_intensity < intensity)
        {
            _intensity = intensity;
        }
    }

    public void AddConstantShake(float intensity)
    {
        // Constant shake is a running sum, so each RemoveConstantShake should match an earlier
        // AddConstantShake amount; CancelConstantShake zeroes it.
        _constantShakeIntensity += intensity;
    }

    public void RemoveConstantShake(float intensity)
    {
        _constantShakeIntensity -= intensity;
    }

    public void CancelConstantShake()
    {
        _constantShakeIntensity = 0;
    }

    public void StopShake()
    {
        _intensity = 0f;
        _cameraTransform.localPosition = _startPosition;
    }

    /// <summary>
    /// Rays through the top-right, bottom-left and bottom-right screen corners hit the ground
    /// plane. Top-right checks the z maximum, bottom-left checks the x minimum and z minimum, and
    /// bottom-right checks the x maximum. Each check moves the rig by however far its point lies
    /// outside the borders.
    /// </summary>
    void ValidateAndFixPosition()
    {
        var camera = EpisodeController.instance.cameras.currentCamera.cam;
        var distanceToPlane = 0f;

        var ray = Camera.main.ScreenPointToRay(new Vector3(
            camera.pixelWidth,
            camera.pixelHeight, 800));

        _hPlane.Raycast(ray, out distanceToPlane);
        ValidateTop(ray.GetPoint(distanceToPlane));
        Debug.DrawLine(ray.origin, ray.GetPoint(distanceToPlane), Color.red);

        ray = Camera.main.ScreenPointToRay(new Vector3(0,
            0, 800));

        _hPlane.Raycast(ray, out distanceToPlane);
        ValidateLeft(ray.GetPoint(distanceToPlane));
        ValidateBottom(ray.GetPoint(distanceToPlane));
        Debug.DrawLine(ray.origin, ray.GetPoint(distanceToPlane), Color.red);

        ray = Camera.main.ScreenPointToRay(new Vector3(
            camera.pixelWidth,
            0, 800));
        _hPlane.Raycast(ray, out distanceToPlane);
        ValidateRight(ray.GetPoint(distanceToPlane));
        Debug.DrawLine(ray.origin, ray.GetPoint(distanceToPlane), Color.red);

    }

    private void ValidateRight(Vector3 point)
    {
        // For example, with a maximum x of 50 and the corner landing at 53, res is 50 and the rig
        // moves 3 units toward negative x.
        var res = Mathf.Clamp(point.x, Location.current.locationBorders.GetMinX(), Location.current.locationBorders.GetMaxX());
        transform.position = new Vector3(transform.position.x - (point.x - res), transform.position.y, transform.position.z);
    }

    private void ValidateLeft(Vector3 point)
    {
        var res = Mathf.Clamp(point.x, Location.current.locationBorders.GetMinX(), Location.current.locationBorders.GetMaxX());
        transform.position = new Vector3(transform.position.x + (res - point.x), transform.position.y, transform.position.z);
    }

    private void ValidateTop(Vector3 point)
    {
        var res = Mathf.Clamp(point.z, Location.current.locationBorders.GetMinZ(), Location.current.locationBorders.GetMaxZ());
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (res - point.z));
    }

    private void ValidateBottom(Vector3 point)
    {
        var res = Mathf.Clamp(point.z, Location.current.locationBorders.GetMinZ(), Location.current.locationBorders.GetMaxZ());
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - (point.z - res));
    }

    void CheckBrightnessComponent()
    {
        if (postProcessingBehaviour == null)
        {
            postProcessingBehaviour = cam.GetComponent<PostProcessingBehaviour>();
        }

        if (postProcessingBehaviour != null)
        {
            var colorGradingSettings = postProcessingBehaviour.profile.colorGrading.settings;
            // The brightness option maps to gamma as 0.5 + (1 - b/2): b = 0 gives 1.5, b = 1 gives
            // 1.0, b = 2 gives 0.5.
            float _brightness = 0.5f + (1f - AppController.instance.context.options.values.brightness / 2f);
            colorGradingSettings.ph2Gamma = _brightness;
            // The settings are read into a local, changed and assigned back through the settings
            // property.
            postProcessingBehaviour.profile.colorGrading.settings = colorGradingSettings;
        }
    }
}
