/*
 * Sets the blackboard variable named in intoVar to null when a variable of that name exists, then
 * succeeds either way.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Clear Variable Target")]
    [Category("PartyHard2")]
    public class ClearVariableTarget : ActionTask
    {
        public string intoVar = "dynamicCharacterList";

        protected override void OnExecute()
        {
            // The name is checked first, so only an existing variable is written.
            if (blackboard.GetVariableNames().Contains(intoVar))
            {
                blackboard.SetValue(intoVar, null);

            }
            EndAction();
        }


    }

}
