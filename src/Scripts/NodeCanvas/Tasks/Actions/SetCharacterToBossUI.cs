/*
 * Points the in-game UI's boss health panel at the agent's character. When a boss name key is
 * given, it also replaces the panel label with that key's localized text from the FSM category.
 */
using Assets.Scripts.Characters.CharacterActor.Ai;
using Locations.Nodes;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Ui.Ingame;
using UnityEngine;
using NodeCanvas.StateMachines;
using Ui;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Set Char To Boss Ui")]
    [Category("PartyHard2")]
    public class SetCharacterToBossUI : ActionTask
    {
        public BBParameter<string> bossName;
        protected override void OnExecute()
        {
            IngameUi.instance.bossHpPanel.SetCharacter(EpisodeControllerCharacters.GetActor(agent.gameObject).GetComponent<CharacterBase>());

            // An unset or empty name leaves whatever label the panel already shows.
            if (!bossName.isNull && !string.IsNullOrEmpty(bossName.value))
            {
                IngameUi.instance.bossHpPanel.Label.text = LocalizationStrings.Get(bossName.value,
                    LocalizationStrings.Category_FSM);
            }

            EndAction(true);
        }
    }
}
