using UnityEngine;

/// <summary>
/// A modifier applied with a game object to exclude and an optional Twitch id, empty by default.
/// </summary>
public interface DamageDealerModifier
{
    void Apply(GameObject exclusion, string twitchID = "");
}
