/*
 * Runs a scripted exchange between the agent and a target actor as a behaviour-tree action. A
 * coroutine speaks one dialog entry through the chosen speaker's HUD, waits that entry's delay and
 * then restarts itself for the next entry. While it runs, the target records the agent as its
 * interlocutor and blocks intruders. OnUpdate fails the task if the target is incapacitated or
 * gets another interlocutor, and OnStop clears those target flags and rewinds the index.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using Ui;

public class CharacterDialogEntry {
    public string text;
    public float delay;
}

public class CharacterDialog
{
    public CharacterDialogEntry phrase;
    public DialogSpeaker speaker;
}
public class CharacterDialogAction : ActionTask<Actor> {
    public BBParameter<Actor> target;
    public DialogPhraseEntry fallback;
    public List<CharacterDialog> dialog; 

    /// <summary>
    /// Position in dialog: SayDialogEntry advances it, and OnStop resets it to 0 so a rerun starts
    /// from the first entry.
    /// </summary>
    private int index = 0;
    private Coroutine dialogCor;

    protected override void OnExecute() {
        if (target.isNull) {
            Debug.LogError("Target not set! " + name);
            EndAction(false);
            return;
        }

        // Only a living target whose AI state is named "Idle" can be engaged.
        if (target.value.health.IsDead() || target.value.ai.owner.currentStateName!="Idle") {
            EndAction(false);
            return;
        }

        RunDialog();

        target.value.ai.interlocutor = agent;
        target.value.sensor.blockIntruders = true;
        target.value.movement.LookAt(agent.transform.position);
    }

    private void RunDialog() {
        dialogCor = StartCoroutine(SayDialogEntry());
    }

    IEnumerator SayDialogEntry() {

        var actualSpeaker = GetActualSpeaker(dialog[index].speaker);

        actualSpeaker.hud.Say(LocalizationStrings.Get(dialog[index].phrase.text, LocalizationStrings.Category_FSM));

        yield return new WaitForSeconds(dialog[index].phrase.delay);

        index++;

        // With three entries, index becomes 3 after the third delay, which exceeds Count - 1 = 2,
        // so the target is released and the task succeeds.
        if (index > dialog.Count - 1) {
            target.value.sensor.blockIntruders = false;
            target.value.ai.interlocutor = null;
            EndAction(true);
        }
        else {
            RunDialog();
        }

    }


    protected override void OnUpdate() {
        if (target.value.health.IsDead() || target.value.health.IsUnconcious()) {
            EndAction(false);
            return;
        }

        if (target.value.ai.interlocutor != agent)
        {
            agent.hud.Say(LocalizationStrings.Get(fallback.GetRandomPhrase(), LocalizationStrings.Category_FSM));

            EndAction(false);
        }
    }

    protected override void OnStop() {
        if (dialogCor != null) {
            StopCoroutine(dialogCor);
        }
        if (!target.isNull && target.value.ai.interlocutor == agent) {
            target.value.sensor.blockIntruders = false;
            target.value.ai.interlocutor = null;
        }
        index = 0;
    }

    /// <summary>
    /// CHARACTER_A is the agent and CHARACTER_B the target; any other value falls back to the
    /// agent.
    /// </summary>
    Actor GetActualSpeaker(DialogSpeaker speaker) {
        switch (speaker) {
            case DialogSpeaker.CHARACTER_A:
                return agent;
            case DialogSpeaker.CHARACTER_B:
                return target.value.actor;
            default:
                return agent;
        }
    }
}
