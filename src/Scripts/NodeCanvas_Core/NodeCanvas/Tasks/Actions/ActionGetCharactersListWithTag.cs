/*
 * Collects up to count characters carrying the listed tags, in random order, and stores the list
 * under the blackboard variable named by intoVar.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;
using Extensions;
using NodeCanvas.Framework;


namespace NodeCanvas.Tasks.Actions
{
    [Name("Get Characters List With Tag")]
	[Category("PartyHard2/Selector")]
	public class GetCharactersListWithTag : ActionTask
    {
        public List<string> tag;

        public int count;

        public string intoVar;

		protected override void OnExecute()
		{
            if(intoVar == null) EndAction(false);

            // Shuffling before Take yields a random subset: with five matches and count 2, two
            // random ones are kept, and fewer matches than count are all kept. ToList never
            // returns null, so the success branch runs even for an empty list.
            List<CharacterBase> list = EpisodeController.instance.characters.GetCharactersWithTag(tag.ToArray()).Shuffle().Take(count).ToList();

            if (list != null)
            {
                blackboard.SetValue(intoVar, list);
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
