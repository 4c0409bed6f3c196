/*
 * Chooses the footstep type. Zones collected by Init report entry and exit, and UpdateCurrSound
 * takes the first active zone's type, or falls back to DefaultSound.
 */
using Assets.Scripts.Audio;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StepAudioController : MonoBehaviour
{
	public AudioBank.StepType DefaultSound;
	public AudioBank.StepType ZoneSound = AudioBank.StepType.None;

	List<AudioZoneController> _zones = new List<AudioZoneController>();

	public void Init()
	{
		var zones = gameObject.GetComponentsInChildren<AudioZoneController>();

		foreach(var zone in zones)
		{
			_zones.Add(zone);
		}
	}

	public AudioBank.StepType GetCurrStepType()
	{
		return ZoneSound == AudioBank.StepType.None ? DefaultSound : ZoneSound;
	}

	public void UpdateCurrSound()
	{
		// When active zones overlap, the order from GetComponentsInChildren decides which one
		// wins. Zones added after Init are never consulted.
		var actZone = _zones.Where(zone => zone.IsActivated);

		ZoneSound = actZone.Any() ? actZone.First().StepSount : AudioBank.StepType.None;
	}
}
