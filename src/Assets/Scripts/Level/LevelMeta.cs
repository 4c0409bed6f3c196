/*
 * Asset holding a level's scene names, display text, scenery prefab, ordering and follow-up scene;
 * it has no logic.
 */
using UnityEngine;

[System.Serializable]
public class LevelMeta : ScriptableObject
{
    public string sceneName;
    public string[] sceneNames;
    public string humanReadableName;
    public string description;
    public GameObject levelSelectSceneryPrefab;
    public int index;
    public string CutsceneVideo;
    public int defaultAvailable;
    public string nextSceneName;
}
