namespace Interactables.Base.Interactions
{
    /// <summary>
    /// The kind of an interaction. USE is first and the default value.
    /// </summary>
    public enum InteractionType
    {
        USE,
        PICK_UP,
        USE_ITEM,
        AIM,
        USE_SKILL,
        ACCELERATE,
        BRAKE,
        ACTIVATE
    }
}
