namespace Assets.Scripts.Platform
{
    // The input devices by the id of the player whose controller prompts they drive: the keyboard is player 0's.
    public static class InputType
    {
        public const int Keyboard = 0;
    }
}
