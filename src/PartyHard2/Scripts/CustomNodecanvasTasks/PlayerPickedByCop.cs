/*
 * A condition that is true when the agent's Actor carries a liftable belonging to a player and the
 * agent itself carries the POLICE tag.
 */
using NodeCanvas.Framework;
using PigeonCoopToolkit.AllTheTags.Internal;
using ParadoxNotion.Design;

[Name("Is Player Picked By Cop")]
[Category("PartyHard2")]
public class PlayerPickedByCop : ConditionTask<Actor>
{
    private Liftable playerLiftable;
    private Actor cop;

    protected override string OnInit()
    {
        cop = EpisodeControllerCharacters.GetActor(agent.gameObject);
        return null;
    }

    protected override bool OnCheck()
    {
        var liftable = cop.carrier.CurrentLiftable;

        // An empty carrier returns false before any player lookup.
        if (liftable == null)
            return false;

        var isPlayer = EpisodeController.instance.characters.IsPlayer(liftable.gameObject);

        return isPlayer && cop.gameObject.HasTag("POLICE");
    }
}
