/*
 * Wraps one referenced GameObject so callers can show or hide it.
 */
using UnityEngine;

public class CensureEffect : MonoBehaviour
{
	public GameObject censureObject;

	public void SetActive(bool value)
	{
		censureObject.SetActive(value);
	}
}
