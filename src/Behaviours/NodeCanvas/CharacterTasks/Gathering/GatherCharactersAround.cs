/*
 * Plays an action animation on the agent and pulls nearby characters with a given tag into a
 * gathering. It does this by handing each of them the behavior FSM, with the agent written to
 * their blackboard as gatheringCharacter. A coroutine ends the task after a random time between
 * minTime and maxTime. On stop it ends the animation, resets every gathered character's behavior
 * and cancels the timer.
 */
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Gather Characters Around")]
    [Category("PartyHard2")]
    public class GatherCharactersAround : ActionTask
    {
        public BBParameter<CharacterAnimations.ActionAnimationId> action;
        public string tag;
        public int count;

        [SliderField(0, 60)]
        public BBParameter<float> minTime = 15;

        [SliderField(0, 120)]
        public BBParameter<float> maxTime = 40;

        public FSM behavior;
        private Actor actor;
        private Coroutine timer;

        private List<CharacterBase> characters;

        protected override void OnExecute()
        {

            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null)
            {
                EndAction(false);
                return;
            }

            // Started before the search for characters, so when the search fails and the task ends
            // at once the timer is cancelled in OnStop.
            timer = StartCoroutine(Timer(UnityEngine.Random.Range(minTime.value, maxTime.value)));

            actor.animations.StartAction(action.value);

            // Sorting by distance comes before filtering, so the list runs nearest-first; the
            // agent itself is excluded even when it carries the tag.
            characters = EpisodeController.instance.characters.GetAllCharacters()
                .OrderBy(c => Vector3.Distance(agent.transform.position, c.transform.position))
                .Where(c => c.gameObject != agent.gameObject && c.gameObject.HasTag(tag)).ToList();


            if (!characters.Any())
            {
                EndAction(false);
                return;
            }

            // A count of zero or less keeps every match. For example, matches at distances 2, 5
            // and 9 with count 2 keep the two at 2 and 5.
            if (count > 0)
            {
                characters = characters.Take(count).ToList();
            }


            foreach (CharacterBase character in characters)
            {
                ActorAi ai = character.GetComponent<ActorAi>();
                // The gathered character's new behavior can read the gathering character from this
                // blackboard entry.
                ai.owner.blackboard.SetValue("gatheringCharacter", agent.GetComponent<CharacterBase>());

                ai.SetNewBehavior(behavior, false);
            }


        }

        private IEnumerator Timer(float delay)
        {
            yield return new WaitForSeconds(delay);
            // A plain EndAction ends the task with success once the random delay runs out.
            EndAction();

        }

        protected override void OnStop()
        {
            if (actor == null)
            {
                return;
            }

            actor.animations.StopAction(action.value);

            if (characters.Any())
            {
                foreach (CharacterBase character in characters)
                {
                    character.GetComponent<ActorAi>().ResetBehavior();
                }
            }

            if (timer != null)
            {
                StopCoroutine(timer);
            }

        }



    }
}
