// Stand-in of Pigeon Coop Toolkit's AllTheTags: a set of string tags per GameObject, with add/remove events.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

// The extension forms live in the global namespace: the game calls them with either namespace imported, or none.
public static class AllTheTagsExtensions
{
    public static bool HasTag(this GameObject gameObject, string tag)
    {
        return PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(gameObject, tag);
    }

    public static bool HasTags(this GameObject gameObject, IList<string> tags)
    {
        return PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTags(gameObject, tags);
    }

    public static void AddTag(this GameObject gameObject, string tag)
    {
        PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.AddTag(gameObject, tag);
    }

    public static void RemoveTag(this GameObject gameObject, string tag)
    {
        PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.RemoveTag(gameObject, tag);
    }
}

namespace PigeonCoopToolkit.AllTheTags.Internal
{
    public static class AllTheTags
    {
        // Keyed weakly by the object, so a destroyed and dropped GameObject takes its tags with it.
        static readonly ConditionalWeakTable<GameObject, HashSet<string>> tags = new ConditionalWeakTable<GameObject, HashSet<string>>();

        public static event Action<GameObject, string> onTagAdded;
        public static event Action<GameObject, string> onTagRemoved;

        public static bool HasTag(GameObject gameObject, string tag)
        {
            return (object)gameObject != null && tags.TryGetValue(gameObject, out var set) && set.Contains(tag);
        }

        // True when the object carries every tag of the list.
        public static bool HasTags(GameObject gameObject, IList<string> tagList)
        {
            foreach (var tag in tagList)
            {
                if (!HasTag(gameObject, tag))
                {
                    return false;
                }
            }
            return true;
        }

        public static void AddTag(GameObject gameObject, string tag)
        {
            if ((object)gameObject == null || string.IsNullOrEmpty(tag))
            {
                return;
            }
            if (tags.GetValue(gameObject, _ => new HashSet<string>()).Add(tag) && onTagAdded != null)
            {
                onTagAdded(gameObject, tag);
            }
        }

        public static void RemoveTag(GameObject gameObject, string tag)
        {
            if ((object)gameObject != null && tags.TryGetValue(gameObject, out var set) && set.Remove(tag) && onTagRemoved != null)
            {
                onTagRemoved(gameObject, tag);
            }
        }
    }
}

namespace PigeonCoopToolkit.Messaging
{
    public class MessagingPlaceholder
    {
    }
}

namespace PigeonCoopToolkit.Effects.Trails
{
    public class TrailsPlaceholder
    {
    }
}

namespace PigeonCoopToolkit.Utillities.Trails
{
    public class TrailsUtillitiesPlaceholder
    {
    }
}

namespace PigeonCoopToolkit.Vehicles.Car
{
    public class CarPlaceholder
    {
    }
}
