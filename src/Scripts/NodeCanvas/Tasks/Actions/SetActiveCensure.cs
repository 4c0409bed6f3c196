/*
 * Turns the censure effect of the agent's actor on or off according to valueParametr. When
 * switching it on, and a TwitchController instance exists, it also queues a Twitch action for the
 * actor's Twitch user id. If no actor is found for the agent, nothing happens and the action still
 * ends.
 */
using Assets.Scripts.Characters.CharacterActor.Ai;
using Assets.Scripts.Game_Logic;
using Assets.Scripts.Messages;
using Assets.Scripts.TwitchControllers;
using Locations.Nodes;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using Subway.RTS;
using UnityEngine;
using Assets.Scripts.Quests.Chapters.DarkAlley2;
using PigeonCoopToolkit.AllTheTags.Internal;
using Assets.Scripts.Quests;
using Assets.Scripts.Quests.Chapters.Mansion11;
using Assets.Scripts.Floyd_Man_Steering;
using Assets.Scripts.Content;
using Assets.Scripts.Characters.CharacterActor;
using Ui;
using Assets.Scripts.Ui.R2C;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Set Active Censure")]
    [Category("PartyHard2")]
    public class SetActiveCensure : ActionTask
    {
        public BBParameter<bool> valueParametr = false;

        protected override void OnExecute()
        {
            Actor actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            // The Twitch action is queued only when turning the effect on; turning it off touches
            // the effect object alone.
            if (actor != null && valueParametr.value && TwitchController.Instance != null)
            {
                TwitchController.Instance.AddTwitchAction(actor.TwitchUserID, TwitchAction.TwitchActionE.Fuck);
            }

            if (actor != null)
                actor.animations.censureEffect.SetActive(valueParametr.value);
            EndAction();
        }
    }
}
