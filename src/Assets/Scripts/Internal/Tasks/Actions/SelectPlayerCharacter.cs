/*
 * Stores under intoVar the first character the registry returns for the PLAYER tag and ends in
 * success. When no such character exists, the variable is left unchanged.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.CharacterControllers;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Select Player Character")]
    [Category("PartyHard2")]
    public class SelectPlayerCharacter : ActionTask
    {
        /// <summary>
        /// The default name matches the default of the other character-selection actions, so they
        /// write to the same variable unless renamed.
        /// </summary>
        public string intoVar = "dynamicCharacterList";

        protected override void OnExecute()
        {
            IEnumerable<CharacterBase> characters = EpisodeController.instance.characters.GetAllCharactersWithTag("PLAYER");
            
            
            CharacterBase character = characters.FirstOrDefault();
            
            if (character != null)
                blackboard.SetValue(intoVar, character);
            EndAction();
        }
    }
}
