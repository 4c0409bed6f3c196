/*
 * Switches every living, non-SPECIAL character in a blackboard list to a given FSM behavior, then
 * by default empties that list. intoVar names the list variable. A null behavior fails the action
 * without touching the list.
 */
using Assets.Scripts.Characters;
using NodeCanvas.Framework;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using Extensions;

namespace NodeCanvas.Tasks.Actions
{
    [Name ("Switch Behavior For Characters In Dynamic List")]
    [Category("PartyHard2/AI")]
    public class SwitchBehaviorForDynamicList : ActionTask
    {
        public BBParameter<FSM> behavior;

        public bool reset;

        public string intoVar = "dynamicCharacterList";

        protected override void OnExecute()
        {
            if (behavior.isNull)
            {
                EndAction(false);
                return;
            }

            List<CharacterBase> list = blackboard.GetVariable<List<CharacterBase>>(intoVar).value;

            // ToList builds a separate list, so the variable's own list keeps its dead and SPECIAL
            // entries until it is cleared.
            list = list.Where((CharacterBase c) =>
                    !c.gameObject.GetComponent<CharacterHealth>().IsDead()
                    && !c.gameObject.HasTag("SPECIAL"))
                .ToList();

            //now find and assign
            foreach (var item in list)
            {
                item.GetComponent<ActorAi>().SetNewBehavior(behavior.value, reset);
            }

            // Clearing empties the list held by the variable, including the entries the filter
            // dropped.
            if (clearDynamicList)
            {
                blackboard.GetVariable<List<CharacterBase>>(intoVar).value.Clear();
            }


            EndAction(true);
        }

        public bool clearDynamicList = true;
    }
}
