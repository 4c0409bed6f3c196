/*
 * Shows a projected marker on demand: Awake hides the Projector on the same object, and Init
 * enables it with orthographicSize set to the given radius.
 */
using UnityEngine;

public class DamagePromt : MonoBehaviour
{
    Projector projector;

    public void Awake()
    {
        projector = GetComponent<Projector>();
        projector.enabled = false;
    }
    public void Init(float radius)
    {
        projector.enabled = true;
        projector.orthographicSize = radius;
    }
}
