/*
 * Boots the game on a fresh data path, presses submit on the logo and waits for the main menu.
 */
using Ui.MainMenu;
using Xunit;
using static TestGame;

public class StartTests
{
    [Fact]
    public void KeyOnTheLogoShowsTheMainMenu()
    {
        Start();
        Press("UISubmit");
        Until(() => !MainMenuUi.instance.hidden, "the main menu is not shown");
        Assert.True(AppController.instance.initialized);
        // The fresh data path holds no saves, so no game slot has been started yet.
        Assert.False(AppController.instance.saveGame.saveGameSlotController.IsAnyGameSlotStarted());
    }
}
