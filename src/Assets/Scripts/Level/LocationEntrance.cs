/*
 * Marks a spawn point for one character type. In the editor it renames itself after that type, and
 * it draws its position and facing as gizmos.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LocationEntrance : MonoBehaviour
{
    public EpisodeController.CharacterTypeE playerSpawnType = EpisodeController.CharacterTypeE.None;
    public DirectionE DirectionSpawn = DirectionE.Right;

    public enum DirectionE
    {
        Left,
        Right,
    }

    public void Update()
    {
        // Runs only outside play mode, which ExecuteInEditMode makes possible, so names stay in
        // sync while editing.
        if (Application.isPlaying == false)
        {
            gameObject.name = "LocationEntrance_" + playerSpawnType.ToString();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0f, 1f, 0f, 0.4f);
        Gizmos.DrawSphere(transform.position, 0.8f);
        
        Gizmos.color = new Color(1f, 1f, 1f, 1f);
        Gizmos.DrawLine(transform.position - new Vector3(0.2f, 0f, 0f), transform.position + new Vector3(0.2f, 0f, 0f));
        Gizmos.DrawLine(transform.position - new Vector3(0f, 0f, 0.2f), transform.position + new Vector3(0f, 0f, 0.2f));
        DrawArrow.ForGizmo(transform.position + new Vector3(0f, 0.5f, 0f), transform.forward * 1.2f, 0.6f, 20);
    }
}
