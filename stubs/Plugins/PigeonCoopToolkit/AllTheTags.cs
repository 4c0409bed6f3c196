// Stand-in of Pigeon Coop Toolkit's AllTheTags: a set of string tags per GameObject, with add/remove events.
using System;
using System.Collections.Generic;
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
        // The tags live on the object (as the plug-in's tag component does), so an instantiated copy carries its original's tags.
        public class Tags : Component
        {
            public List<string> list = new List<string>();
        }

        public static event Action<GameObject, string> onTagAdded;
        public static event Action<GameObject, string> onTagRemoved;

        public static bool HasTag(GameObject gameObject, string tag)
        {
            return (object)gameObject != null && gameObject.GetComponent<Tags>() is Tags t && t.list.Contains(tag);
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
            var t = gameObject.GetComponent<Tags>() ?? gameObject.AddComponent<Tags>();
            if (!t.list.Contains(tag))
            {
                t.list.Add(tag);
                onTagAdded?.Invoke(gameObject, tag);
            }
        }

        public static void RemoveTag(GameObject gameObject, string tag)
        {
            if ((object)gameObject != null && gameObject.GetComponent<Tags>() is Tags t && t.list.Remove(tag) && onTagRemoved != null)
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
