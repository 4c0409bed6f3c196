/*
 * Follow component that eases its object toward player 0 plus shift each LateUpdate, using speed ×
 * deltaTime as the lerp factor. When secondTransformToFollow exists and is within
 * secondaryFollowDistance of the player, it aims at the midpoint of the two instead.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform secondTransformToFollow;
    public float secondaryFollowDistance;
    public float speed;
    public Vector3 shift;

    private void LateUpdate()
    {
        var target = EpisodeController.instance.characters.GetPlayerCharacter(0).cashedTransform;

        if (secondTransformToFollow == null ||
            Vector3.Distance(secondTransformToFollow.position, target.position) >
            secondaryFollowDistance)
        {
            transform.position = Vector3.Lerp(transform.position, target.position + shift, speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, (target.position + secondTransformToFollow.position) / 2 + shift, speed * Time.deltaTime);
        }

    }
}
