using Assets.Scripts.Audio;
using FMODUnity;
using UnityEngine;
using static Host.LevelScene;

namespace Host
{
    // The level's audio triggers as the designer places them (found by AppControllerAudio at level init): "PlayerTriggers" with the
    // level music's emitter (its track and the cut-off and reverb the pause menu turns up) and the fire, acid and electric decals'
    // ambiences whose volume PlayerDecalsFinder sets; "StepZones" with the footsteps' default sound and a snow patch in the yard.
    public static class LevelAudio
    {
        public static void Triggers(GameObject root)
        {
            var triggers = Child(root, "PlayerTriggers");
            var music = triggers.AddComponent<StudioEventEmitter>();
            music.Event = "event:/Music/GameMusic";
            music.Params = new[] { new ParamRef { Name = "TrackID" }, new ParamRef { Name = "CutOff" }, new ParamRef { Name = "Reverb" } };
            foreach (string decal in new[] { "Fire", "Acid", "Electric" })
            {
                var ambience = triggers.AddComponent<StudioEventEmitter>();
                ambience.Event = "event:/SFX/Environment/" + decal + "_Decal";
                ambience.Params = new[] { new ParamRef { Name = decal + "Decal_Volume" } };
            }

            var steps = Child(root, "StepZones").AddComponent<StepAudioController>();
            steps.DefaultSound = AudioBank.StepType.Default;
            var snow = Child(steps.gameObject, "StepZone_Snow");
            snow.transform.position = new Vector3(-8f, 1f, -7f);
            var box = snow.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4f, 2f, 4f);
            var zone = snow.AddComponent<AudioZoneController>();
            zone.StepAudioController = steps;
            zone.StepSount = AudioBank.StepType.Snow;
        }

        // The player's walk and run animations: their step events reach CharacterAnimatorRelay.
        public static void Steps(GameObject player)
        {
            player.transform.Find("Visuals/skeleton").GetComponent<Animator>().AddBehaviour("Idle", ScriptableObject.CreateInstance<WalkSteps>());
        }
    }

    // The walk and run clips of the player's locomotion state ("Idle", blended by Speed): while it moves, each step's event, a step
    // every half cycle (OnStepWalk, or OnStepRun when running).
    public class WalkSteps : StateMachineBehaviour
    {
        float time;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            bool running = animator.GetFloat("IsRunning") > 0.5f;
            time = animator.GetFloat("Speed") < 0.1f ? 0f : time + Time.deltaTime;
            if (time >= (running ? 0.25f : 0.4f))
            {
                time = 0f;
                animator.SendMessage(running ? "OnStepRun" : "OnStepWalk", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
