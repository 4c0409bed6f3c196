/*
 * Finds the Location components on the active scene's root objects, initializes them all and
 * launches the first as the current location.
 */
using System.Collections.Generic;
using UnityEngine;

public class EpisodeControllerLocations : EpisodeControllerBase
{
    List<Location> locationsList;
    [ReadOnly]
    public Location currentLocation;

    public void Init() {
        locationsList = FindAllLocations();
        // Needs at least one Location on a root object; children of root objects aren't searched,
        // and the first found becomes current.
        currentLocation = locationsList[0];

        foreach(Location l in locationsList) {
            l.Init();
        }
    }

    public List<Location> FindAllLocations() {
        List<Location> locations = new List<Location>();
        GameObject[] rootObjects = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects();

        foreach(GameObject go in rootObjects) {
            Location location = go.GetComponent<Location>();

            if(location != null) {
                locations.Add(location);
            }
        }
        return locations;
    }

    public void Launch() {
        currentLocation.Launch();
    }
}
