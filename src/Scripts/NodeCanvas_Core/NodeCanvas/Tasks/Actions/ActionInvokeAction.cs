/*
 * Calls a named method on a target object by Unity message and succeeds; it fails when the object
 * is missing or the method name is null or empty.
 */
using NodeCanvas.Framework;
using PigeonCoopToolkit.AllTheTags.Internal;
using ParadoxNotion.Design;
using UnityEngine;
using System;

using Interactables;
using EventDispatcher;
using same;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Invoke specific method on object")]
	[Category("PartyHard2/DEPRECIATED")]
    public class InvokeAction : ActionTask
    {
        public BBParameter<GameObject> TargetObject;
        public BBParameter<string> MethodName;

        protected override void OnExecute()
        {

            if(TargetObject.value == null || MethodName.value == null || String.IsNullOrEmpty(MethodName.value))
            {
                EndAction(false);
                return;
            }

            Debug.Log("Performing Action: " + MethodName.value);
            // SendMessage reaches every component on the target's game object that defines the
            // method; if there is no receiver, Unity logs an error by default, but the task still
            // succeeds.
            TargetObject.value.SendMessage(MethodName.value);

            EndAction(true);
        }
        
    }
}
