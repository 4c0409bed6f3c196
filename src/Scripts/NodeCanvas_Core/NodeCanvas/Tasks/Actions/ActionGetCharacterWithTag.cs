/*
 * Looks up one character carrying the listed tags and stores it under the blackboard variable
 * named by intoVar. It succeeds when one is found, and otherwise stores null and fails.
 */
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;
using NodeCanvas.Framework;
using System.Collections.Generic;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Get Character With Tag")]
	[Category("PartyHard2/Selector")]
	public class GetCharacterWithTag : ActionTask
    {
        public List<string> tag;

        public string intoVar;
        
		protected override void OnExecute()
		{
            if(intoVar == null) EndAction(false);

            // tag must be non-null because ToArray is called on it directly; how several tags are
            // matched is left to GetCharacterWithTag.
            CharacterBase characterToReturn = EpisodeController.instance.characters.GetCharacterWithTag(tag.ToArray());

            if(characterToReturn != null)
            {
                blackboard.SetValue(intoVar, characterToReturn);
                EndAction(true);
            }
            else
            {
                blackboard.SetValue(intoVar, null);
                EndAction(false);
            }
        }
    }
}
