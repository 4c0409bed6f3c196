/*
 * Colours a player's marker by player number. It picks one colour and sets it on every sprite
 * under the object and on the material of every other renderer.
 */
using UnityEngine;

// The marker under a player character, coloured by the player's number.
public class PlayerMarkerChange : MonoBehaviour
{
    public Color[] playerColors = { new Color(0.2f, 0.6f, 1f), new Color(1f, 0.3f, 0.3f) };

    public void SetColorMarker(int playerID)
    {
        if (playerColors.Length == 0) return;

        // Out-of-range ids are clamped. With two colours, id 5 gets the second colour and -1 gets
        // the first.
        Color color = playerColors[Mathf.Clamp(playerID, 0, playerColors.Length - 1)];
        foreach (var sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            sprite.color = color;
        }
        foreach (var r in GetComponentsInChildren<Renderer>())
        {
            if (!(r is SpriteRenderer) && r.material != null)
            {
                r.material.color = color;
            }
        }
    }
}
