/// <summary>
/// Ids that tell the game's two external integrations apart.
/// </summary>
public enum IntegrationId
{
    ALIEN_FX,
    TWITCH
}
