/*
 * Plays an alternating conversation between the agent and a target actor, one phrase every
 * dialogDelay seconds. While the task is active, the target faces the agent, pauses its movement,
 * blocks intruders and records the agent as its interlocutor; OnStop clears these and resumes
 * movement. A self-restarting coroutine says each phrase in turn. The task succeeds when the
 * phrase list runs out and fails if the target is incapacitated or gets another interlocutor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ui;

[ParadoxNotion.Design.Name("Chat With Character")]
[ParadoxNotion.Design.Category("PartyHard2/Dialogs")]
public class ChatWithCharacter : NodeCanvas.Framework.ActionTask<Actor> {
    public NodeCanvas.Framework.BBParameter<Actor> target;
    public DialogPhraseEntry fallback;

    public List<DialogPhraseEntry> phrases;

    public float dialogDelay = 2.0f;

    private int dialogIndex = 0;
    private Coroutine dialogCor;

    /// <summary>
    /// Cleared in OnStop so that a coroutine already past its wait does not start another.
    /// </summary>
    private bool active = false;

    protected override void OnExecute() {
        if (target.isNull) {
            Debug.LogError("Target not set! " + name);
            EndAction(false);
            return;
        }

        if (target.value.health.IsDead()) {
            EndAction(false);
            return;
        }

        target.value.ai.interlocutor = agent;
        target.value.sensor.blockIntruders = true;

        target.value.movement.LookAt(agent.transform.position);
        target.value.movement.Pause();

        dialogIndex = 0;

        active = true;

        dialogCor = StartCoroutine(DialogPhrase());
    }

    IEnumerator DialogPhrase() {
        SayPhrase(dialogIndex);
        dialogIndex++;

        yield return new WaitForSeconds(dialogDelay);

        if (active) { 
            dialogCor = StartCoroutine(DialogPhrase());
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
        dialogIndex = 0;
        active = false;
        target.value.movement.Resume();
    }

    protected override void OnUpdate() {
        if (target.value.health.IsDead() || target.value.health.IsUnconcious()) {
            EndAction(false);
            return;
        }

        if (target.value.ai.interlocutor != agent)
        {
            // Another interlocutor means the talk was interrupted, so the agent says a random
            // fallback line before failing.
            agent.hud.Say(LocalizationStrings.Get(fallback.GetRandomPhrase().Trim(), LocalizationStrings.Category_FSM));

            EndAction(false);
        }

    }

    private void SayPhrase(int index) {
        // With three phrases, index 3 exceeds Count - 1 = 2, so the task succeeds and the target
        // is released.
        if (index > phrases.Count-1)
        {
            EndAction(true);
            target.value.sensor.blockIntruders = false;
            target.value.ai.interlocutor = null;
            return;
        }

        // Even indices are spoken by the agent and odd ones by the target, each first hiding the
        // other's text; for example, phrase 0 goes to the agent, 1 to the target and 2 to the
        // agent.
        if(index%2 == 0)
        {
            target.value.hud.HideText();
            agent.hud.Say(LocalizationStrings.Get(phrases[index].GetRandomPhrase().Trim(), LocalizationStrings.Category_FSM));
        }
        else
        {
            agent.hud.HideText();
            target.value.hud.Say(LocalizationStrings.Get(phrases[index].GetRandomPhrase().Trim(), LocalizationStrings.Category_FSM));
        }

    }
}
