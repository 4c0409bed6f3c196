/*
 * Plays dialogs on a coroutine, keeping the running dialog's state in shared fields. PlayDialog
 * picks a variation and may block gameplay. The coroutine shows each entry and waits, then
 * unblocks gameplay and runs the callback. StopPlaying ends a dialog early but still does that
 * unblock and callback. PlayDialogEntry shows a single entry only when no dialog is playing.
 */
using System.Collections;
using UnityEngine;

public class EpisodeControllerDialogs : EpisodeControllerBase
{
    public const string DIALOGS_ROOT = "_Dialogs";
    bool playing;
    bool playingBlocking;
    Dialog.DialogEndedCallback playingCallback;

    public bool DialogIsPlaying() {
        return playing;
    }

    public void StopPlaying(){
        // Stopping every coroutine on this component first means the interrupted dialog can't
        // later run its own unblock and callback a second time.
        StopAllCoroutines();
        if (playing) {
            playing = false;
            if (playingBlocking)
                episodeController.UnblockGameplay("Dialogs");
            if (playingCallback != null)
                playingCallback();
        }
        playing = false;
    }

    public void PlayDialog(Dialog dialog, Dialog.DialogEndedCallback callback) {

        // With doNotRepeatOnEnd, attempts past the last variation play nothing: with 3 variations,
        // attempt 3 returns here before any blocking.
        if(EpisodeController.instance.currentGameAttempt > dialog.variations.Count-1 && dialog.doNotRepeatOnEnd) {
            return;
        }

        if(dialog.blocking) {
            episodeController.BlockGameplay("Dialogs");
        }

        int randomPosition = 0;

        if(dialog.randomized) {
            // The int overload of Random.Range excludes its maximum, so 3 variations give index 0,
            // 1 or 2.
            randomPosition = Mathf.RoundToInt(Random.Range(0, dialog.variations.Count));
        } else {
            // Otherwise the attempt number picks the variation, clamped: attempt 5 with 3
            // variations replays index 2.
            randomPosition = Mathf.Clamp(EpisodeController.instance.currentGameAttempt,0, dialog.variations.Count-1);
        }

        StartCoroutine(PlayDialogVariationCor(dialog.variations[randomPosition], dialog.blocking, callback));
    }

    public IEnumerator PlayDialogVariationCor(Dialog.DialogVariation variation, bool blocking, Dialog.DialogEndedCallback callback) {
        playing = true;
        playingBlocking = blocking;
        playingCallback = callback;

        foreach (Dialog.DialogEntry dialogEntry in variation.entries) {
            ShowCorrectViewer(dialogEntry);
            if(blocking) {
                // Blocking dialogs advance only when the first player presses jump; non-blocking
                // ones advance after each entry's own time.
                while(!characters.GetPlayerCharacter(0).input.IsJump()) {
                    yield return null;
                }
            } else {
                yield return new WaitForSeconds(dialogEntry.time);
            }

            HideCorrectViewer(dialogEntry);
            yield return new WaitForSeconds(0.2f);
        }

        if(blocking) {
            episodeController.UnblockGameplay("Dialogs");
        }

        if (callback != null)
            callback();

        playing = false;
    }


    public void PlayDialogEntry(Dialog.DialogEntry dialogEntry) {
        PlayDialogEntry(dialogEntry, dialogEntry.time);
    }


    public void PlayDialogEntry(Dialog.DialogEntry dialogEntry, float duration) {
        if (!playing) {
            StartCoroutine(PlayDialogEntryCor(dialogEntry, duration));
        }
    }

    public IEnumerator PlayDialogEntryCor(Dialog.DialogEntry dialogEntry, float duration) {

        ShowCorrectViewer(dialogEntry);

        // The entry stays up 0.2 seconds less than the duration, so a 3-second entry hides after
        // 2.8, then the coroutine idles one more second.
        yield return new WaitForSeconds(duration-0.2f);

        HideCorrectViewer(dialogEntry);
        yield return new WaitForSeconds(1);
    }

    static void ShowCorrectViewer(Dialog.DialogEntry dialogEntry) {
        DialogCharacter dialogCharacter = dialogEntry.source as DialogCharacter;
        if (dialogCharacter) {
        }
    }

    static void HideCorrectViewer(Dialog.DialogEntry dialogEntry) {
        DialogCharacter dialogCharacter = dialogEntry.source as DialogCharacter;
        if (dialogCharacter) {
        }
    }
}
