/*
 * Holds a dialog as a list of variations, each a sequence of timed phrases with a source and a
 * text size. When played, it hands itself to EpisodeController.instance.dialogs.PlayDialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    public bool blocking = false;
    public bool randomized = false;
    public bool doNotRepeatOnEnd = false;
    public List<DialogVariation> variations;

    public void Play()
    {
        Play(null);
    }

    /// <summary>
    /// The callback, which is null when the parameterless overload is used, is passed on to
    /// PlayDialog.
    /// </summary>
    public void Play(DialogEndedCallback callback)
    {
        EpisodeController.instance.dialogs.PlayDialog(this, callback);
    }

    public delegate void DialogEndedCallback();

    [System.Serializable]
    public class DialogVariation
    {
        public List<DialogEntry> entries;
    }

    [System.Serializable]
    public class DialogEntry
    {
        public string phrase;
        public Object source;
        public float time = 2;
        public DialogTextSize textSize;
    }

    public enum DialogTextSize
    {
        NORMAL,
        LARGE
    }
}
