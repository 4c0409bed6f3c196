/*
 * Finishes when any skill-use message arrives. It also auto-finishes on the first update if the
 * first player character is not Darius.
 */
using Ui;
using UnityEngine;

public class UseSkillObjective : ObjectiveBase
{
    [Header("Objective specific")]

    TinyMessenger.TinyMessageSubscriptionToken token;

    bool playerCheked;

    protected override void BeforeInit()
    {
        token = Messenger.episode.Subscribe<UseSkillMessage>((UseSkillMessage message) =>
        {
            onItemGot();
        });
    }

    public override void OnUpdate()
    {
        // The character check runs only once, on the first OnUpdate after Init that finds the
        // objective unfinished.
        if (!isFinished && !playerCheked)
        {
            playerCheked = true;
            var player = EpisodeController.instance.characters.GetPlayerCharacter(0);
            if (player.CharacterType != EpisodeController.CharacterTypeE.Darius)
            {
                isFinished = true;
            }
        }

        base.OnUpdate();
    }

    void onItemGot()
    {
        isFinished = true;
        // This calls the base OnUpdate directly and skips the character check, which no longer
        // matters after finishing.
        base.OnUpdate();
        Messenger.episode.Unsubscribe<UseSkillMessage>(token);
    }
}
