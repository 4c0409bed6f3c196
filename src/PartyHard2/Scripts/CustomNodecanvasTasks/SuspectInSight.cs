/*
 * A condition that, after each sensor event on the agent's Actor, looks for a visible suspected
 * character. When one is found, it stores the character in tempSuspect, plays the Security sound
 * on the actor's GameObject and returns true. OnInit subscribes StartSearchSuspect and creates
 * tempSuspect as a CharacterBase variable if it is absent, so the SetValue below has a slot to
 * write to.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts.Audio;

[Name("Is Suspect Spotted")]
[Category("PartyHard2")]
public class SuspectInSight : ConditionTask<GraphOwner>
{
    private Actor actor;
    private CharacterBase suspect;
    private bool startSearchSuspect;

    protected override string OnInit()
    {
        this.actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (this.actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        this.actor.ai.onSensorCheck += StartSearchSuspect;

        if (blackboard.GetVariable("tempSuspect") == null)
            blackboard.AddVariable("tempSuspect", typeof(CharacterBase));

        return null;
    }

    void StartSearchSuspect() { startSearchSuspect = true; }

    protected override bool OnCheck()
    {
        if (!startSearchSuspect)
            return false;
        // Clearing the flag means each sensor event gives at most one search and one sound.
        startSearchSuspect = false;

        suspect = actor.sensor.GetVisibleSuspectedCharacter();

        if (suspect == null)
            return false;

        blackboard.SetValue("tempSuspect", suspect);

        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Security, actor.gameObject);

        return true;
    }
}
