/*
 * Pushes the player back to one side of a reference object when they enter this trigger. Entry
 * only counts while startCheck is set and the collider is tagged PlayerCharacter. nextTrain picks
 * which side: +1.5 or -1.5 on x from go.
 */
using UnityEngine;

public class SubwayWagon : MonoBehaviour
{
    public GameObject go;
    public bool nextTrain;
    public bool startCheck;
    /// <summary>
    /// Filled in lazily by Update, so ReturnPlayer needs at least one frame to have passed before
    /// it can be used.
    /// </summary>
    PlayerCharacter player;

    private void Update()
    {
        if (player == null)
        {
            player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (startCheck == false) return;

        if (other.gameObject.CompareTag("PlayerCharacter"))
        {
            if (nextTrain)
            {
                ReturnPlayer(+1.5f);
            }
            else
            {
                ReturnPlayer(-1.5f);
            }
        }
    }

    public void ReturnPlayer(float a)
    {
        // Only x and y are taken from go, and the player keeps their own z. With go at x = 4 and
        // nextTrain set, the player lands at x = 5.5.
        player.transform.position = new Vector3(go.transform.position.x + a, go.transform.position.y, player.transform.position.z);
    }
}
