using FMODUnity;
using UnityEngine;
using static Host.LevelScene;

namespace Host
{
    // The level's audio triggers as the designer places them ("LevelAudioTriggers/PlayerTriggers", found by AppControllerAudio at
    // level init): the level music's emitter with its track and the cut-off and reverb the pause menu turns up.
    public static class LevelAudio
    {
        public static void Triggers(GameObject root)
        {
            var music = Child(root, "PlayerTriggers").AddComponent<StudioEventEmitter>();
            music.Event = "event:/Music/GameMusic";
            music.Params = new[] { new ParamRef { Name = "TrackID" }, new ParamRef { Name = "CutOff" }, new ParamRef { Name = "Reverb" } };
        }
    }
}
