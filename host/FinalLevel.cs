using UnityEngine.SceneManagement;

namespace Host
{
    // The campaign's last level "scn_episode14" (LevelMeta/level14): the objectives level's party under its own name, with its own rows
    // in the objective bank. Its win continues to the ending that the points choose (AppControllerLevels.CheckFinalLevelMainCampaign).
    public static class FinalLevel
    {
        public const string Name = "scn_episode14";

        public static void Register()
        {
            SceneManager.RegisterScene(Name, () => LevelScene.Build(ObjectivesLevel.Party));
        }
    }
}
