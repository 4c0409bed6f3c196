/// <summary>
/// Clears the shared episode messenger channel when initialized.
/// </summary>
public class EpisodeControllerMessenger : EpisodeControllerBase
{
    public void Init() {
        Messenger.episode.Clear();
    }
}
