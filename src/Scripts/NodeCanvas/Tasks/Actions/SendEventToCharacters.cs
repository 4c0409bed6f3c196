/*
 * Broadcasts a named graph event to every character in a list through each character's GraphOwner;
 * the generic variant also sends a typed value. Null entries and characters without a GraphOwner
 * are skipped silently. Both variants finish at once with success.
 */
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("PartyHard2/Events")]
[Description("Send a Graph Event to multiple Characters")]
public class SendEventToCharacters : ActionTask
{
	[RequiredField]
	public BBParameter<List<CharacterBase>> targetObjects;
	[RequiredField]
	public BBParameter<string> eventName;

	protected override void OnExecute()
	{
        // Only the list's entries are checked for null; the list parameter itself is marked
        // RequiredField.
        foreach (var item in targetObjects.value)
		{
			if (item != null)
			{
				GraphOwner owner = item.GetComponent<GraphOwner>();
				if (owner != null)
				{
					owner.SendEvent(eventName.value);
				}
			}
		}
		EndAction();
	}
}

[Category("PartyHard2/Events")]
[Description("Send a Graph Event + value to multiple Characters")]
public class SendEventToCharacters<T> : ActionTask
{
	[RequiredField]
	public BBParameter<List<CharacterBase>> targetObjects;
	[RequiredField]
	public BBParameter<string> eventName;

	public BBParameter<T> eventValue;

	protected override void OnExecute()
	{
        foreach (var item in targetObjects.value)
		{
			if (item == null)
			{
				continue;
			}
			GraphOwner owner = item.GetComponent<GraphOwner>();
			if (owner != null)
			{
				// Every owner receives the same eventValue, read from the parameter on each pass.
				owner.SendEvent(eventName.value, eventValue.value);
			}
		}
		EndAction();
	}
}
