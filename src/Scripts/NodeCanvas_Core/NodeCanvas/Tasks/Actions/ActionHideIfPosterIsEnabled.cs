/*
 * Hides the in-game poster image through the IngameUi instance and succeeds at once, without
 * checking whether a poster is showing.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using UI;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui.Ingame;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Hide Poster If Enabled")]
	[Category("PartyHard2/Camera")]
	public class HidePosterIfEnabled : ActionTask 
	{
        

		protected override void OnExecute()
		{
            IngameUi.instance.HidePosterImage();
            EndAction();
        }

    }
};
