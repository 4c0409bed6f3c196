/*
 * Plays a looping playlist through the AudioSource on the same object: Start loads the first
 * entry, P toggles mute, and O stops the current clip and starts the next one, wrapping back to
 * the first.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	public MusicTrackEntry[] tracks;

	// Use this for initialization
	void Start () {
        source = gameObject.GetComponent<AudioSource>();

        // songIndex is still 0 here, so tracks needs at least one entry.
        source.clip = tracks[songIndex].audioClip;
        source.volume = tracks[songIndex].soundVolume;

        source.loop = true;
        source.Play();
        muted = false;
	}

    private AudioSource source;

    // Update is called once per frame
    void Update () {
        // Skips input until Start has fetched the source.
        if (source == null)
            return;

        if (Input.GetKeyDown(KeyCode.P))
        {
            muted = !muted;
            source.mute = muted;
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            StartNextTrack();
        }
    }

    private bool muted;
    private int songIndex;

    private void StartNextTrack()
    {
        source.Stop();

        // With three tracks, index 2 wraps back to 0; the loop flag set in Start stays on for
        // every later clip.
        if (songIndex < tracks.Length - 1)
            songIndex++;
        else
            songIndex = 0;

        source.clip = tracks[songIndex].audioClip;
        source.volume = tracks[songIndex].soundVolume;

        source.Play();
    }

    /// <summary>
    /// Music track Entry.
    /// </summary>
    [System.Serializable]
    public class MusicTrackEntry
    {
        public AudioClip audioClip;
        [Range(0, 1)]
        public float soundVolume = 1f;
    }
}
