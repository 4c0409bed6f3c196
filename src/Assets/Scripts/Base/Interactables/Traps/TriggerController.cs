/*
 * Tracks whether a collider tagged PlayerCharacter is inside this trigger, setting the flag on
 * entry and clearing it on exit.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerController : MonoBehaviour
{
	public bool isTriggerEnter = false;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("PlayerCharacter"))
		{
			isTriggerEnter = true;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("PlayerCharacter"))
		{
			isTriggerEnter = false;
		}
	}
}
