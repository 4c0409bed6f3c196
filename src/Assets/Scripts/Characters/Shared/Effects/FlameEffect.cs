/*
 * A small wrapper around a flame sprite. Awake caches the SpriteRenderer, and callers can toggle
 * the GameObject on or off and mirror the sprite horizontally.
 */
using UnityEngine;

public class FlameEffect : MonoBehaviour
{
    private SpriteRenderer sprite;
    private Transform cashedTranform;
    private bool flipX = false;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        cashedTranform = GetComponent<Transform>();
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }

    public void FlipSpriteX(bool value)
    {
        // Skips the renderer write when the requested flip already matches the cached flipX state.
        if (value == flipX)
        {
            return;
        }

        flipX = value;
        sprite.flipX = value;
    }
}
