/*
 * Copies this graph's targetLocationNode into the blackboard of one character or of every
 * character in a list. A set character takes priority; otherwise characterList names a list
 * variable on this blackboard, and each listed character gets the same node.
 */
using Assets.Scripts.Characters.CharacterActor.Ai;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
	[Name("SetTargetLocationNode")]
	[Category("PartyHard2")]
	public class SetTargetLocationNode : ActionTask
	{
		public BBParameter<CharacterBase> character;
		public string characterList;
		protected override void OnExecute()
		{
			LocationNode locationNode = blackboard.GetVariable<LocationNode>("targetLocationNode").value;

			if (character != null && character.value != null)
			{
				character.value.GetComponent<Blackboard>().SetValue("targetLocationNode", locationNode);
				EndAction(true);
				return;
			}	
		
			List<CharacterBase> characters = blackboard.GetVariable<List<CharacterBase>>(characterList).value;
			foreach (CharacterBase c in characters)
			{
				// Each listed character needs its own Blackboard component to receive the value.
				c.GetComponent<Blackboard>().SetValue("targetLocationNode", locationNode);
			}

			EndAction(true);
		}
	}
}
