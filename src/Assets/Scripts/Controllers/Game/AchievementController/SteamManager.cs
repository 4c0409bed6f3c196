/*
 * Keeps one persistent component that starts the Steam API in Awake, reports through Initialized
 * whether that worked, and shuts Steam down only when that same component is destroyed. Reading
 * Initialized creates the object if none exists yet.
 */
using Steamworks;
using UnityEngine;

// Steam session of the game: opened once, kept across scenes, pumps Steam callbacks every frame.
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    private bool initialized;

    private static SteamManager Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake at once, which sets instance, so the getter returns the
                // new component.
                new GameObject("SteamManager").AddComponent<SteamManager>();
            }
            return instance;
        }
    }

    public static bool Initialized
    {
        get { return Instance.initialized; }
    }

    private void Awake()
    {
        if (instance != null)
        {
            // A second copy removes its own object and leaves the running session alone.
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamAPI.Init();
        if (!initialized)
        {
            Debug.LogError("SteamManager: Steam is not available, achievements are off.");
        }
    }

    private void Update()
    {
        if (initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    private void OnDestroy()
    {
        // A copy destroyed in Awake also reaches here and must not shut down the live session.
        if (instance != this)
        {
            return;
        }
        instance = null;
        if (initialized)
        {
            SteamAPI.Shutdown();
        }
    }
}
