/*
 * Holds inspector-assigned lists of helicopter node and helicopter light node transforms.
 */
using System.Collections.Generic;
using UnityEngine;
public class HelicopterQueue : MonoBehaviour
{
    public List<Transform> helicopterNode = new List<Transform>();
    public List<Transform> helicopterLightNode = new List<Transform>();
    public void Init()
    {

    }
}
