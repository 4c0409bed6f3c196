/*
 * Empty LocationBase subtype that fills one of the four required component slots.
 */
using UnityEngine;

public class LocationActors : LocationBase 
{
	
}
