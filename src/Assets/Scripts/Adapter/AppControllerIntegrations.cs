/*
 * Creates the available integrations, enables those listed in the game config and updates every
 * created one each frame. Init fills the dictionary keyed by IntegrationId, so Update and
 * GetIntegration depend on Init having run first.
 */
using System.Collections.Generic;
using Ui.UiController;

public class AppControllerIntegrations : AppControllerBase {
    
    static public bool IsAlienFxIntegratable = true;
    
    private Dictionary< IntegrationId, IntegrationBase> integrationsList = new Dictionary< IntegrationId, IntegrationBase >();
    
    public void Init() {
        if ( IsAlienFxIntegratable )
            integrationsList.Add(IntegrationId.ALIEN_FX, new AlienFxIntegration());

        integrationsList.Add(IntegrationId.TWITCH, new TwitchIntegration());

        foreach ( var integrationId in Game.context.config.integrations.activeIntegrations ) {
            if ( integrationId == IntegrationId.ALIEN_FX && !IsAlienFxIntegratable )
                continue;

            // Only ALIEN_FX (when integratable) and TWITCH entries exist in the dictionary.
            // ALIEN_FX is skipped above when it is switched off.
            integrationsList[integrationId].Enable();
        }
    }

    public void Update() {
        // Every created integration is updated, whether or not it was enabled.
        foreach ( var integrationsInstance in integrationsList ) {
            integrationsInstance.Value.Update();
        }
    }

    /// <summary>
    /// Looks up by id and casts. A mismatched T gives an InvalidCastException, and an id that is
    /// not present gives a KeyNotFoundException.
    /// </summary>
    public T GetIntegration<T>( IntegrationId integrationId ) where T : IntegrationBase {
        return (T)integrationsList[integrationId];
    }
}
