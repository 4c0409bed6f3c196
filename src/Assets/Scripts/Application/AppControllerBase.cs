/*
 * Shared base for the application controller components, all of which live on one GameObject.
 * RequireComponent makes Unity add the listed siblings. Awake caches references to every sibling
 * controller so each subclass can reach the others through these fields.
 */
using UnityEngine;

[RequireComponent(typeof(AppController))]
[RequireComponent(typeof(AppControllerInput))]
[RequireComponent(typeof(AppControllerScenes))]
[RequireComponent(typeof(AppControllerContext))]
[RequireComponent(typeof(AppControllerAudio))]
[RequireComponent(typeof(AppControllerIntegrations))]
public class AppControllerBase : MonoBehaviour
{
    [HideInInspector]
    public AppController appController;
    [HideInInspector]
    public AppControllerInput input;
    [HideInInspector]
    public AppControllerScenes scenes;
    [HideInInspector]
    public AppControllerContext context;
    [HideInInspector]
    public AppControllerIntegrations integrations;
    [HideInInspector]
    public AppControllerMessenger messenger;
    [HideInInspector]
    public AppControllerAudio audio;
    [HideInInspector]
    public AppControllerSaveGame saveGame;
    [HideInInspector]
    public AppControllerLevels levels;

    /// <summary>
    /// Messenger, SaveGame and Levels are not required above, so these lookups give null if those
    /// components are missing. Subclasses that declare their own Awake hide this one.
    /// </summary>
    public void Awake()
    {
        appController = GetComponent<AppController>();
        input = GetComponent<AppControllerInput>();
        scenes = GetComponent<AppControllerScenes>();
        context = GetComponent<AppControllerContext>();
        audio = GetComponent<AppControllerAudio>();
        integrations = GetComponent<AppControllerIntegrations>();
        messenger = GetComponent<AppControllerMessenger>();
        saveGame = GetComponent<AppControllerSaveGame>();
        levels = GetComponent<AppControllerLevels>();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
    }
}
