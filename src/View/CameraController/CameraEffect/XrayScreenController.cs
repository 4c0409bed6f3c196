/*
 * Drives an x-ray screen effect by switching four child cameras on and off. Awake finds the
 * cameras by child name, marks the component ready and turns the effect off. SetEnable then
 * toggles the mask and replacement cameras together and lights one greyscale camera chosen by the
 * predator flag.
 */
using UnityEngine;

public class XrayScreenController : MonoBehaviour
{
    public Transform XrayMaskCamera;
    public Transform XrayReplacementCamera;
    public Transform XrayGreyscaleCamera;
    public Transform XrayGrayscaleCameraPredator;

    static XrayScreenController _instance;

    public static XrayScreenController Instance
    {
        get
        {
            // The scene is searched again whenever the cached reference is null or destroyed.
            if(_instance == null)
            {
                _instance = FindObjectOfType<XrayScreenController>();
            }
            return _instance;
        }
    }

    private bool isInit;

    void Awake()
    {
        XrayMaskCamera = this.transform.Find("XrayMaskCamera");
        XrayReplacementCamera = this.transform.Find("XrayReplacementCamera");
        XrayGreyscaleCamera = this.transform.Find("XrayGrayscaleCamera");
        XrayGrayscaleCameraPredator = this.transform.Find("XrayGrayscaleCameraPredator");

        isInit = true;
        SetEnable(false, false);
    }

    public void SetEnable(bool state, bool isPredator)
    {
        // Calls that arrive before Awake has run are ignored.
        if (!isInit)
            return;

        XrayMaskCamera.gameObject.SetActive(state);
        XrayReplacementCamera.gameObject.SetActive(state);

        // For example, state true with isPredator true lights only the predator greyscale camera,
        // and state false turns both off.
        XrayGreyscaleCamera.gameObject.SetActive(state && !isPredator);
        XrayGrayscaleCameraPredator.gameObject.SetActive(state && isPredator);
    }
}
