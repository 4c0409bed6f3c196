using System.IO;
using System.Runtime.CompilerServices;
using Rewired;
using Ui.MainMenu;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void KeyOnTheLogoShowsTheMainMenu()
    {
        EngineLoop.Reset();
        Resources.Root = Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "Resources"); // also when built outside the repo
        Application.persistentDataPath = Directory.CreateTempSubdirectory("partyhard-test-").FullName;
        Host.Program.Start();
        EngineLoop.RunSeconds(1f);

        ReInput.Feed.SetButton(0, "UISubmit", true);
        EngineLoop.Step();
        ReInput.Feed.SetButton(0, "UISubmit", false);

        Assert.True(EngineLoop.RunUntil(() => !MainMenuUi.instance.hidden, 250));
        Assert.True(AppController.instance.initialized);
        Assert.False(AppController.instance.saveGame.saveGameSlotController.IsAnyGameSlotStarted());
    }

    static string ThisFile([CallerFilePath] string path = null) => path;
}
