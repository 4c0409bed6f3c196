using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.TwitchControllers.ScriptableObjects
{
    // Settings of the Twitch mode: the chat server, the spawn limits and the prefabs viewers can vote for.
    // Loaded from Resources/Twitch/TwitchConfiguration; without that asset the defaults below are used.
    public class TwitchConfiguration : ScriptableObject
    {
        public const string ResourcePath = "Twitch/TwitchConfiguration";

        [Header("Chat server")]
        public string serverAddress = "127.0.0.1";
        public int serverPort = 6667;

        [Header("Limits")]
        public int maxActors = 20;
        public int maxItems = 20;
        public int maxTraps = 10;
        public float ingameVoteTime = 30f;

        [Header("Map (world corners of the 0..100 grid; equal corners: taken from the level's nodes)")]
        public Vector3 mapMin;
        public Vector3 mapMax;

        [Header("Prefabs")]
        public List<TwitchPrefabValue> actorPrefabs = new List<TwitchPrefabValue>();
        public List<TwitchPrefabValue> itemPrefabs = new List<TwitchPrefabValue>();
        public List<TwitchPrefabValue> trapPrefabs = new List<TwitchPrefabValue>();

        public static TwitchConfiguration Load()
        {
            TwitchConfiguration config = Resources.Load<TwitchConfiguration>(ResourcePath);
            return config != null ? config : CreateInstance<TwitchConfiguration>();
        }
    }
}
