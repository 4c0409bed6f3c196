/*
 * Drives a Kino Ramp effect each frame. Opacity starts at 0 and closes 30% of the remaining gap to
 * intensity per frame, while the angle swings between -20 and 20 degrees, with PingPong over 0 to
 * 40 shifted down by 20.
 */
using Kino;
using UnityEngine;

namespace Ui.GameResult
{
    public class ArrestRampMover : MonoBehaviour
    {
        Ramp ramp;
        public float speed = 100f;
        public float intensity = 0.2f;

        public void Awake()
        {
            ramp = GetComponent<Ramp>();
            ramp.opacity = 0;
        }

        public void Update()
        {
            ramp.opacity = Mathf.Lerp(ramp.opacity, intensity, .3f);
            ramp.angle = Mathf.PingPong(Time.time * speed, 40f) - 20f;
        }
    }
}
