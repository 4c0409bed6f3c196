/*
 * Finds a scene LevelShortcut whose expired flag is set, stores it in saveTo and succeeds; when
 * there is none, it clears saveTo and fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using same;
using Interactables.Shortcuts;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Get Nearest Expired Shortcut")]
	[Category("PartyHard2")]
	public class GetNearestExpiredShortcut : ActionTask 
	{
        public BBParameter<LevelShortcut> saveTo;

		protected override void OnExecute()
		{
            // No distance is compared: the first expired match in FindObjectsOfType order is
            // taken, after scanning the whole scene on every execution.
            LevelShortcut shortcut = UnityEngine.Object.FindObjectsOfType<LevelShortcut>().ToList().Where(s => s.expired).FirstOrDefault();
            if (shortcut != null)
            {
                saveTo.value = shortcut;
                EndAction(true);
            } else
            {
                saveTo.value = null;
                EndAction(false);
            }
        }

    }
}
