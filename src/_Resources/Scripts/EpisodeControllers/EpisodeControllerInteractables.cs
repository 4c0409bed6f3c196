/*
 * Keeps a registry of the scene's interactable objects, and of the actors among them, and answers
 * range queries over it. Init collects everything under the active scene's root objects, and
 * Register and Unregister keep the lists current afterward. The physics-based query also tests
 * line of sight.
 */
using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Items;
using Rewired;
using UnityEngine;

public class EpisodeControllerInteractables : EpisodeControllerBase
{
    int count;
    public static bool SkipDistance = false;
    public static int IntCount = 0;

    const int INTERACTION_MASK = 1 << 27 | 1 << 20 | 1 << 19 | 1 << 11;
    const int INTERACTION_CHECK_MASK = 1 << 0 | 1 << 10 | 1 << 15 | 1 << 0;

    readonly List<InteractableObject> _interactableObjects = new List<InteractableObject>();
    readonly List<Actor> _activeActors = new List<Actor>();

    public void Init() {

        foreach(var scene in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()) {
            _interactableObjects.AddRange(scene.GetComponentsInChildren<InteractableObject>());
        }

        foreach(InteractableObject io in _interactableObjects) {
            io.Init();
            if(io.gameObject.CompareTag("Actor")) {
                _activeActors.Add(EpisodeControllerCharacters.GetActor(io.gameObject));
            }
        }
    }

    public IEnumerable<InteractableObject> GetAllInteractablesInRange(Vector3 position, float range) {
        // Uses each object's own TestDistance on the registry and skips destroyed entries, without
        // any physics query.
        return _interactableObjects.Where(io => io != null && io.TestDistance(position, range));
    }

    /// <summary>
    /// Shared across calls: the returned list is cleared and refilled by the next call, so callers
    /// that keep results must copy them.
    /// </summary>
    List<InteractableObject> resultList = new List<InteractableObject>();
    public List<InteractableObject> GetAllInteractablesInRangeList(Vector3 position, float range, bool ignoreVisibility = false)
    {
        resultList.Clear();
        
        // Only colliders on the interaction layers are candidates; line of sight is checked
        // against the separate blocking mask.
        var radius = Physics.OverlapSphere(position, range, INTERACTION_MASK);
        for (int i = 0; i < radius.Length; i++)
        {
            Vector3 actualPlayerPostionClosest = radius[i].ClosestPoint(position);
            Ray raycast = new Ray(position, actualPlayerPostionClosest - position);
            Debug.DrawRay(position, actualPlayerPostionClosest - position);
            RaycastHit rHit;
            // The ray runs 1% past the collider's nearest point so it reaches that surface: a
            // point 2 units away gives a 2.02-unit ray. A hit means something lies between, and
            // the object is kept only with ignoreVisibility.
            bool isHit = Physics.Raycast(raycast, out rHit, Vector3.Distance(position, actualPlayerPostionClosest) * 1.01f, INTERACTION_CHECK_MASK);

            if (!isHit)
            {
                InteractableObject io = radius[i].GetComponent<InteractableObject>();
                if (io != null)
                {
                    resultList.Add(io);
                }
            }
            else
            {
                if (ignoreVisibility)
                {
                    InteractableObject io = radius[i].GetComponent<InteractableObject>();
                    if (io != null)
                    {
                        resultList.Add(io);
                    }
                }
            }
        }

        return resultList;
    }

    public IEnumerable<Actor> GetAllInteractableActorsInRange(Vector3 position, float range) {
        return EpisodeController.instance.characters.GetAllActorsInRadius(position, range);
    }

    /// <summary>
    /// Duplicates aren't checked, and Init runs on each registration.
    /// </summary>
    public void RegisterInteractabe(InteractableObject igo) {
        _interactableObjects.Add(igo);

        if(igo.CompareTag("Actor")) {
            _activeActors.Add(EpisodeControllerCharacters.GetActor(igo.gameObject));
        }

        igo.Init();
    }

    public void UnregisterInteractable(InteractableObject igo) {
        // Unknown objects are ignored, so a second unregister does nothing.
        if(!_interactableObjects.Contains(igo)) {
            return;
        }

        _interactableObjects.Remove(igo);
        igo.RemoveHighlights();

        if(igo.CompareTag("Actor")) {
            _activeActors.Remove(EpisodeControllerCharacters.GetActor(igo.gameObject));
        }
    }

    public int GetObjectCount(string objName){
      // Counts registered objects whose name contains objName and whose BoozeItem reports not
      // broken, so every match is expected to carry a BoozeItem.
      count = 0 ;
      foreach (InteractableObject iObj in _interactableObjects){
          if(iObj != null && iObj.gameObject.name.Contains(objName) && !iObj.GetComponent<BoozeItem>().IsBroked()){
          count ++ ;
          }
        }
      return count;
    }

    public IEnumerable<T> GetAllObjects<T>() where T : MonoBehaviour {
        // Objects without a T component are skipped.
        return _interactableObjects.Select(interactableObject => interactableObject.GetComponent<T>()).Where(bc => bc != null);
    }
}
