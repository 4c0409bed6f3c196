/*
 * Spawns batches of clones at random nodes and keeps the list each clone removes itself from on
 * death, so only live clones count toward the spawn cap.
 */
using System.Collections.Generic;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;

public class NpcDarkDariusController : MonoBehaviour
{
    public Actor NpcdarkDariusSample;
    public Actor HallucinationBoss;
    public List<GameObject> SpawnNodesList = new List<GameObject>();
    public List<NpcDarkDairius> SpawnedDarkDariusList = new List<NpcDarkDairius>();

    public void SpawnClones()
    {
        if(SpawnNodesList.Count <= 0) { return; }

        // The cap gates whole batches of three: with 8 tracked clones a batch still runs and the
        // list reaches 11.
        if(SpawnedDarkDariusList.Count < 9)
        {
            for (int i = 0; i < 3; i++)
            {
                // The int upper bound is excluded, so any node can be chosen, and one node may be
                // picked more than once per batch.
                GameObject spawnObject = SpawnNodesList[UnityEngine.Random.Range(0, SpawnNodesList.Count)];

                if (spawnObject != null)
                {
                    Actor spawnedCharacter = EpisodeController.instance.characters.Spawn(NpcdarkDariusSample.gameObject, spawnObject.transform.position);

                    NpcDarkDairius darkDairiusScrip = spawnedCharacter.gameObject.GetComponent<NpcDarkDairius>();

                    // The clone uses these references once its health drops to zero.
                    darkDairiusScrip.HallucinationRef = HallucinationBoss.health;

                    darkDairiusScrip.DariusController = this;

                    SpawnedDarkDariusList.Add(darkDairiusScrip);

                    spawnedCharacter.transform.position = new Vector3(spawnedCharacter.transform.position.x, 0, spawnedCharacter.transform.position.z);
                }
            }
        }
        else
        {
            Debug.Log("To Many Dariuses, can`t spawn");
        }
    }
}
