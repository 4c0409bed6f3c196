/*
 * Scene bootstrap component. On Start it ensures the input and UI controllers exist, and only in
 * the startup scene does it initialize and launch the episode. It also holds player character
 * prefabs and a group of prefabs shown under the EditorPrefabs header. The static instance is
 * found lazily by the object name "pref_Kickstarter" and then cached.
 */
using UnityEngine;

using Ui.UiController;

public class Kickstarter : MonoBehaviour
{
    static Kickstarter _instance;

    [SerializeField] public PlayerCharacter playerCharacterPrefabDarius;

    public PlayerCharacter playerCharacterPrefabPredator;

    public PlayerCharacter playerCharacterPrefabPandaMen;

    public PlayerCharacter playerCharacterPrefabPackMen;

    [Header("EditorPrefabs")] public GameObject characterTemplatePrefab;

    public GameObject cutscenePrefab;

    public GameObject activeZonePrefab;

    public GameObject cameraActiveZonePrefab;

    public GameObject visibilityZonePrefab;

    public GameObject audioZonePrefab;

    public GameObject cameraHandlerPrefab;

    public GameObject dialogPrefab;

    public GameObject episodeControllerPrefab;

    public GameObject locationPrefab;

    public GameObject locationEntrancePrefab;

    public GameObject movementPointPrefab;

    public GameObject interactableObjectPrefab;

    public GameObject doorTemaplate;

    public GameObject locationNodePrefab;

    public static Kickstarter instance
    {
        // The name lookup happens only while the cache is empty; callers unsure the object is
        // present can test exists first.
        get
        {
            if (_instance == null)
                _instance = GameObject.Find("pref_Kickstarter").GetComponent<Kickstarter>();

            return _instance;
        }
        private set
        {
            _instance = value;
        }
    }

    public static bool exists
    {
        // Repeats the name lookup on each read and caches nothing.
        get { return GameObject.Find("pref_Kickstarter") != null; }
    }

    public void Start()
    {
        RewiredUtils.Ensure();
        UiController.Ensure();
        
        if (AppController.instance.scenes.IsThisStartupScene())
        {
            Launch();
        }
    }

    /// <summary>
    /// Init must run before Launch on the episode controller.
    /// </summary>
    public void Launch()
    {        
        EpisodeController.instance.Init();
        EpisodeController.instance.Launch();
    }
}
