/*
 * Makes the light on the same object switch between two colors, each held for delay seconds, in an
 * endless coroutine that starts after Awake has cached the light.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Lib.Transport
{
public class CarFlasher : MonoBehaviour {

    /// <summary>
    /// The new modifier hides the inherited Component.light member.
    /// </summary>
    private new Light light;

    public Color firstColor;
    public Color secondColor;

    public float delay;

    public void Awake()
    {
        light = GetComponent<Light>();
    }

    // Use this for initialization
    public void Start () {
        StartCoroutine(Flash());
    }

    IEnumerator Flash()
    {
        while (true)
        {
            light.color  = firstColor;

            yield return new WaitForSeconds(delay);

            light.color = secondColor;

            yield return new WaitForSeconds(delay);
        }
    }

}
}
