/*
 * Holds inspector-assigned transforms: two points and a list of sections.
 */
using System.Collections.Generic;
using UnityEngine;
public class CarpetQueue : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    public List<Transform> randomSection;

    public void Init()
    {

    }
}
