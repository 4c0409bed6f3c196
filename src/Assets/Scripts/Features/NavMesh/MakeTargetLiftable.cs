/*
 * Sets the liftable flag on a character's Liftable component, using the agent when no target is
 * bound. Fails if there is no such component.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2")]
    [Name("Make Target Liftable")]
    public class MakeTargetLiftable : ActionTask
    {
        public BBParameter<CharacterBase> target;

        private Liftable liftable;

        protected override void OnExecute()
        {
            if (target.isNone || target.isNull)
            {
                liftable = agent.gameObject.GetComponent<Liftable>();
            }
            else
            {
                liftable = target.value.gameObject.GetComponent<Liftable>();
            }

            if (liftable == null)
            {
                EndAction(false);
                return;
            }

            // PickObject checks this flag before it lifts a character and fails when it is false.
            liftable.liftable = true;
            EndAction();
        }
    }
}
