/*
 * Empty component that serves only as a marker on a GameObject.
 */
using UnityEngine;

public class MovementPoint : MonoBehaviour {
}
