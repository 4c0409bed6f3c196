/*
 * Makes sure a Rewired InputManager exists and caches it. After the first success it returns at
 * once; otherwise it uses one found in the scene or instantiates the InputController prefab from
 * Resources.
 */
using UnityEngine;
using Rewired;

/// <summary>
/// Rewired utilities.
/// </summary>
public static class RewiredUtils
{
    /// <summary>
    /// InputManager instance.
    /// </summary>
    private static InputManager _instance;

    /// <summary>
    /// Ensure this instance.
    /// </summary>
    public static void Ensure()
    {
        if(_instance != null)
            return;

        InputManager inputManager = (InputManager)Object.FindObjectOfType(typeof(InputManager));
        if(inputManager == null)
        {
            GameObject inputManagerGO = Object.Instantiate(Resources.Load("InputController", typeof(GameObject))) as GameObject;
            // The prefab must carry an InputManager on its root object.
            _instance = inputManagerGO.GetComponent<InputManager>();
        }
        else
        {
            _instance = inputManager.GetComponent<InputManager>();
        }
    }
}
