using System;
using System.Collections.Generic;
using UnityEngine;

// The level's object tagged "TwitchNodes": the location node groups that chat commands can send Twitch characters to, by name.
public class TwitchLocationNodeGroup : MonoBehaviour
{
    public List<LocationNodeGroup> groups = new List<LocationNodeGroup>();

    private List<LocationNodeGroup> Groups
    {
        get
        {
            if (groups.Count == 0) groups.AddRange(GetComponentsInChildren<LocationNodeGroup>());
            return groups;
        }
    }

    public LocationNodeGroup GetRandomTwitchNodeGroup()
    {
        return Groups.Count == 0 ? null : Groups[UnityEngine.Random.Range(0, Groups.Count)];
    }

    public LocationNodeGroup GetTwitchLocationNodeGroup(string groupName)
    {
        return Groups.Find(g => g != null && string.Equals(g.name, groupName, StringComparison.OrdinalIgnoreCase));
    }
}
