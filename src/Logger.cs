namespace Assets.Scripts
{
    // Logging front the AI tasks alias as Logger; they log through Debug directly.
    public static class Logger
    {
    }
}
