/*
 * Gathers an episode's subsystem components from one GameObject so that each component can reach
 * its siblings through shared fields.
 */
using UnityEngine;

/// <summary>
/// Unity adds the listed components when this one is added, so the GetComponent calls in Awake find
/// them; decals and messenger aren't listed and stay null unless they are added separately.
/// </summary>
[RequireComponent(typeof(EpisodeController))]
[RequireComponent(typeof(EpisodeControllerCharacters))]
[RequireComponent(typeof(EpisodeControllerObjectives))]
[RequireComponent(typeof(EpisodeControllerLocations))]
[RequireComponent(typeof(EpisodeControllerCameras))]
[RequireComponent(typeof(EpisodeControllerDialogs))]
[RequireComponent(typeof(EpisodeControllerTimeMachine))]
[RequireComponent(typeof(EpisodeControllerInteractables))]
[RequireComponent(typeof(EpisodeControllerEvents))]
[RequireComponent(typeof(EpisodeControllerStatistics))]
public class EpisodeControllerBase : MonoBehaviour
{
    [HideInInspector]
    public EpisodeController episodeController;
    [HideInInspector]
    public EpisodeControllerCharacters characters;
    [HideInInspector]
    public EpisodeControllerObjectives objectives;
    [HideInInspector]
    public EpisodeControllerLocations locations;
    [HideInInspector]
    public EpisodeControllerCameras cameras;
    [HideInInspector]
    public EpisodeControllerDialogs dialogs;
    [HideInInspector]
    public EpisodeControllerTimeMachine timeMachine;
    [HideInInspector]
    public EpisodeControllerInteractables interactables;
    [HideInInspector]
    public EpisodeControllerEvents events;
    [HideInInspector]
    public EpisodeControllerDecals decals;
    [HideInInspector]
    public EpisodeControllerStatistics statistics;
    [HideInInspector]
    public EpisodeControllerMessenger messenger;

    /// <summary>
    /// Every subclass inherits this Awake, so each component fills its own copy of these fields;
    /// that lets EpisodeController and EpisodeControllerCameras use siblings such as locations or
    /// timeMachine. The fields are filled in Awake, before any Init call can use them.
    /// </summary>
    public void Awake()
    {
        episodeController = GetComponent<EpisodeController>();
        characters = GetComponent<EpisodeControllerCharacters>();
        objectives = GetComponent<EpisodeControllerObjectives>();
        locations = GetComponent<EpisodeControllerLocations>();
        cameras = GetComponent<EpisodeControllerCameras>();
        dialogs = GetComponent<EpisodeControllerDialogs>();
        timeMachine = GetComponent<EpisodeControllerTimeMachine>();
        interactables = GetComponent<EpisodeControllerInteractables>();
        events = GetComponent<EpisodeControllerEvents>();
        decals = GetComponent<EpisodeControllerDecals>();
        statistics = GetComponent<EpisodeControllerStatistics>();
        messenger = GetComponent<EpisodeControllerMessenger>();
    }
}
