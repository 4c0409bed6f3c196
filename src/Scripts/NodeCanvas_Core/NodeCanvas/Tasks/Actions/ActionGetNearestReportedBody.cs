/*
 * Finds the dead body nearest the agent that is reported and not locked and writes it to
 * currentBody, succeeding. When no body qualifies, it clears the key and fails.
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
	[Name("Get Nearest Reported Body")]
	[Category("PartyHard2/Emergencies")]
	public class GetNearestReportedBody : ActionTask 
	{

		protected override void OnExecute()
		{
            // Filtering comes before ordering by straight-line distance to the agent, so
            // FirstOrDefault returns the closest eligible body, or null when none is left.
            CharacterBase ret = EpisodeController.instance.characters.GetAllDeadBodies()
                        .Where(body => body.gameObject.HasTag("REPORTED") && !body.gameObject.HasTag("LOCKED"))
                        .OrderBy(body => Vector3.Distance(agent.transform.position, body.transform.position)).FirstOrDefault();

            if (ret != null)
            {
                blackboard.SetValue("currentBody", ret);
                EndAction(true);
            } else
            {
                blackboard.SetValue("currentBody", null);
                EndAction(false);
            }
        }

    }
}
