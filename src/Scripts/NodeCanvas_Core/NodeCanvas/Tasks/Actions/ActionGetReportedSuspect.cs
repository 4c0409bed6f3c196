/*
 * Decides which SUSPECT-tagged character is under suspicion and writes it to suspectedCharacter.
 * It always succeeds, even when the stored value is null.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using same;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Get Reported Suspect")]
    [Category("PartyHard2/Emergencies")]
    public class GetReportedSuspect : ActionTask
    {
        protected override void OnExecute()
        {
            var allSuspects = EpisodeController.instance.characters.GetAllCharactersWithTag("SUSPECT");
            CharacterBase reportedSuspect = allSuspects.Where(s => s.gameObject.HasTag("PLAYER")).FirstOrDefault();

            if (reportedSuspect != null)
            {
                blackboard.SetValue("suspectedCharacter", reportedSuspect);

                // When the player is among the suspects, every other character loses its SUSPECT
                // tag, leaving the player the only one.
                foreach (var susp in allSuspects)
                {
                    if(susp != reportedSuspect)
                    {
                        susp.gameObject.RemoveTag("SUSPECT");
                    }
                }
            } else
            {
                // Without the player, the first suspect is stored and no tags change; with no
                // suspects at all, null is stored.
                blackboard.SetValue("suspectedCharacter", allSuspects.FirstOrDefault());
            }

            EndAction(true);
        }
    }
}
