/*
 * Either makes the agent drop whatever it carries or walks it to a character and lifts it. Drop
 * mode ends at once and succeeds whether or not anything was carried. In lift mode, OnUpdate moves
 * the actor until it is within one unit. If the target's liftable flag is set, a two-stage routine
 * starts: after 1 second it lifts, and after another second it ends, succeeding only if the
 * carrier now holds that Liftable. OnStop cancels a pending stage and unlocks the blackboard's
 * targetLocationNode.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Character")]
    [Name("Lift Or Drop Character")]
    public class PickObject : ActionTask
    {
        public bool drop;
        public BBParameter<CharacterBase> characterPick;

        private Liftable liftable;
        private Actor actor;
        /// <summary>
        /// Set while the delayed routine is pending, so OnUpdate does not start it a second time on
        /// later frames.
        /// </summary>
        private bool lifting;
        /// <summary>
        /// Holds whichever of the two delay stages is pending, so OnStop can cancel it.
        /// </summary>
        private Coroutine routine;

        protected override void OnExecute()
        {
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null)
            {
                EndAction(false);
                return;
            }

            if (drop)
            {
                if (actor.carrier.IsCarrying())
                {
                    actor.carrier.Drop();
                }

                EndAction(true);
                return;
            }

            if (characterPick.value == null)
            {
                EndAction(false);
                return;
            }

            if(characterPick.value != null)
            {
                liftable = characterPick.value.gameObject.GetComponent<Liftable>();
            }
            

            if (liftable == null)
            {
                // Failing here means OnUpdate never runs without a Liftable.
                EndAction(false);
            }

        }

        protected override void OnStop()
        {
            // Read on every stop, whether the action succeeded or failed, so a node locked for
            // this character is always released.
            LocationNode node = blackboard.GetValue<LocationNode>("targetLocationNode");

            lifting = false;

            if (routine != null)
            {
                StopCoroutine(routine);
                routine = null;
            }

            if (node != null)
            {
                node.Unlock();
            }
        }

        protected override void OnUpdate()
        {
            if (liftable == null)
            {
                EndAction(false);
                return;
            }

            if (Vector3.Distance(agent.transform.position, liftable.transform.position) > 1f)
            {
                actor.movement.MoveTo(liftable.transform);
            }
            else
            {
                // If the flag is false, for example because MakeTargetLiftable never ran, the
                // action fails. It also fails if the flag turns off during the delay, and OnStop
                // then cancels the pending stage.
                if (liftable.liftable)
                {
                    if (!lifting)
                    {
                        lifting = true;
                        routine = StartCoroutine(DelayStartPickup());
                    }
                }
                else
                {
                    EndAction(false);
                }
            }
        }

        private IEnumerator DelayStartPickup()
        {
            yield return new WaitForSeconds(1f);
            actor.carrier.Lift(liftable);
            // The handle is replaced with the second stage so OnStop cancels the stage that is
            // actually pending.
            routine = StartCoroutine(DelayEndAction());
        }

        private IEnumerator DelayEndAction()
        {
            yield return new WaitForSeconds(1f);
            lifting = false;
            // Success only if the carrier ended up holding this same Liftable.
            EndAction(actor.carrier.CurrentLiftable == liftable);
        }
    }
}
