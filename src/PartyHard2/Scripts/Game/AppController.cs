/*
 * An application-wide controller that lives on a GameObject named _AppController. Awake runs the
 * base Awake and localization setup first. A copy then destroys itself only if _instance has
 * already been filled, which happens through the instance getter. Init starts the messenger, input
 * utilities and UI, and marks the object to survive scene loads. It then initializes the
 * subsystems in a fixed order, refreshes the available levels, adds a CheatCodeListener and
 * finally sets initialized.
 */
using UnityEngine;

public class AppController : AppControllerBase
{
    private static AppController _instance;

    [HideInInspector]
    public bool initialized;

    public static AppController instance
    {
        get
        {
            // The instance is found lazily by GameObject name and cached for later calls.
            if (_instance == null)
                _instance = GameObject.Find("_AppController").GetComponent<AppController>();
            return _instance;
        }
        private set { _instance = value; }
    }

    public static bool exists
    {
        get
        {
            // Searches by name on every call instead of using the cached instance.
            return (GameObject.Find("_AppController") != null);
        }
    }

    new public void Awake()
    {
        base.Awake();

        Ui.LocalizationStrings.Init();

        if (_instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        Init();
        Launch();
    }

    public void Init()
    {
        Debug.Log("AppController::Init");

        //Init non-Unity systems
        messenger.Init();

        //initControllerManager
        RewiredUtils.Ensure();

        //initUi
        Ui.UiController.UiController.Ensure();

        //Unity specific systems
        DontDestroyOnLoad(base.gameObject);
        // The rename lets the name lookups in instance and exists find this object.
        base.gameObject.name = "_AppController";

        //Init Unity systems
        audio.Init();
        context.Init();
        scenes.Init();
        input.Init();
        integrations.Init();
        levels.Init();
        saveGame.Init();

        // This runs after levels and saveGame have been initialized.
        levels.UpdateAvailableLevels();

        gameObject.AddComponent<CheatCodeListener>();

        //Final startup tasks
        initialized = true;
    }

    public void Launch()
    {
    }

    public void ExitApplication()
    {
        Application.Quit();
    }

    public void SetApplicationLanguage(string language)
    {
        // The language changes only when I2 Localization reports it as available; otherwise the
        // current language stays as it is.
        if (I2.Loc.LocalizationManager.HasLanguage(language, true, true, true))
            I2.Loc.LocalizationManager.CurrentLanguage = language;
    }
}
