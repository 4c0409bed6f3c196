using Rewired;

namespace Ui.Options
{
    /// <summary>
    /// Shorthand so that options code does not have to pass the player index.
    /// </summary>
    public static class AppControllerInputExtensions
    {
        // The options screens are driven by player 0: its last active controller.
        public static Controller GetActiveController(this AppControllerInput input)
        {
            return input.GetActiveController(0);
        }
    }
}
