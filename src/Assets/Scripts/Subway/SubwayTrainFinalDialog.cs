/*
 * Plays a scripted exchange between the player and the subway boss, one line every two seconds,
 * then hands control back. StartPlayersPhrase locks input, turns the two characters to face each
 * other, stops the boss AI and starts DelayedAction. DelayedAction calls SayNextPhrase once per
 * line, then moves the index of whoever just spoke and flips the turn. After the last line it
 * calls CompleteDialog. Both indexes and currPlayer are kept between calls and are never reset, so
 * the dialog is meant to run once per component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ui;


public class SubwayTrainFinalDialog : MonoBehaviour
{
    public List<string> playerPhrase = new List<string>();
    public List<string> bossPhrase = new List<string>();
    PlayerCharacter player;
    Actor boss;
    int _phrasePlayerIndex;
    int _phraseBossIndex;
    bool currPlayer = true;
    public bool isPlayerOnly = false;

    /// <summary>
    /// Both characters are fetched here, so SayNextPhrase and CompleteDialog rely on this method
    /// having run first.
    /// </summary>
    public void StartPlayersPhrase()
    {
        player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        boss = SubwayController.Instance.bossActor;

        AppController.instance.input.SetGameInputEnabled(false);
        player.actions.SetActionsEnabled(false);

        player.movement.LookAtTarget(boss.transform.position);
        boss.actor.movement.LookAt(player.transform.position);

        boss.ai.StopCurrentBehavior();

        // The tick count is the number of lines to show. In player-only mode the boss lines are
        // not counted.
        if (isPlayerOnly)
        {
            StartCoroutine(DelayedAction(playerPhrase.Count, CompleteDialog, SayNextPhrase));
        }
        else
        {
            StartCoroutine(DelayedAction(playerPhrase.Count + bossPhrase.Count, CompleteDialog, SayNextPhrase));
        }



    }

    /// <summary>
    /// Clears only the player's bubble, unlocks input and actions, then publishes a
    /// SpeakWithCharMessage naming the boss.
    /// </summary>
    void CompleteDialog()
    {
        player.hud.Say(string.Empty);
        AppController.instance.input.SetGameInputEnabled(true);
        player.actions.SetActionsEnabled(true);
        Messenger.episode.Publish(new SpeakWithCharMessage(boss));

    }

    void SayNextPhrase()
    {
        if (currPlayer && _phrasePlayerIndex >= playerPhrase.Count) currPlayer = false;
        else if (!currPlayer && _phraseBossIndex >= bossPhrase.Count) currPlayer = true;
        if (currPlayer)
        {
            player.hud.Say(Ui.LocalizationStrings.Get(playerPhrase[_phrasePlayerIndex], Ui.LocalizationStrings.Category_FSM));
            boss.hud.Say(string.Empty);
        }
        else
        {
            player.hud.Say(string.Empty);
            boss.hud.Say(Ui.LocalizationStrings.Get(bossPhrase[_phraseBossIndex], Ui.LocalizationStrings.Category_FSM));
        }
    }

    /// <summary>
    /// Each tick runs tickAct before the index moves, so the line shown is the one at the index
    /// from before that tick. The wait comes after the line, so every line stays up for two seconds
    /// before the next tick.
    /// </summary>
    IEnumerator DelayedAction(int delay, System.Action act, System.Action tickAct = null)
    {
        for (int i = 0; i < delay; i++)
        {
            if (tickAct != null)
                tickAct();

            if (isPlayerOnly)
            {
                _phrasePlayerIndex++;
            }
            else
            {
                // DelayedAction reads currPlayer after SayNextPhrase may have switched it, so the
                // index that moves belongs to the speaker who actually spoke.
                if (currPlayer)
                {
                    _phrasePlayerIndex++;
                }
                else
                {
                    _phraseBossIndex++;
                }
                currPlayer = !currPlayer;
            }

            yield return new WaitForSeconds(2f);

        }

        if (act != null)
            act();
    }
}
