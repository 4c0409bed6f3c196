/*
 * A condition that, after each sensor event on the agent's Actor, tests whether that Actor can see
 * the first player character. When it can, the player is written to the tempSuspect blackboard
 * variable. OnInit caches the player and whether the player's CharacterType is Predator, then
 * subscribes SearchPlayerInSight to onSensorCheck. Each event allows one search.
 */
using NodeCanvas.Framework;
using PigeonCoopToolkit.AllTheTags.Internal;
using ParadoxNotion.Design;
using Assets.Scripts.Audio;

[Name("Is Player Spotted")]
[Category("PartyHard2")]
public class PlayerInSight : ConditionTask<GraphOwner>
{
    private Actor actor;
    private CharacterBase player;
    private PlayerCharacter playerComp;
    private bool noticePlayer;
    private bool startSearchPlayer;
    private bool _playerIsPredator;

    protected override string OnInit()
    {
        playerComp = EpisodeController.instance.characters.GetPlayerCharacter(0);

        if (playerComp != null)
            _playerIsPredator = playerComp.CharacterType == EpisodeController.CharacterTypeE.Predator;

        player = playerComp;
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

        if (actor == null)
            return "Actor is missing on " + agent.gameObject.name;

        actor.ai.onSensorCheck += SearchPlayerInSight;

        return null;
    }

    void SearchPlayerInSight() { startSearchPlayer = true; }

    protected override bool OnCheck()
    {
        if (!startSearchPlayer)
            return false;
        startSearchPlayer = false;

        // Agents that do not know the player skip the search, unless the player is a Predator.
        if (!actor.ai.knowsPlayer && !_playerIsPredator)
            return false;

        // A player being carried by a POLICE-tagged carrier is not reported as spotted.
        if (actor.sensor.CanSeeCharacter(player) && !IsCaryingWithPolice())
        {
            blackboard.SetValue("tempSuspect", player);

            // A sighting is reported through YieldReturn(true) rather than through the method's
            // return value.
            YieldReturn(true);
        }

        return false;
    }
    bool IsCaryingWithPolice()
    {
        // A null player character counts as not being carried.
        return playerComp != null &&
            playerComp.liftable.ownerCarrier != null &&
            playerComp.liftable.ownerCarrier.gameObject.HasTag("POLICE");
    }
}
