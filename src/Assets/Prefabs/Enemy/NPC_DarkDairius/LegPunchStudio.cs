/*
 * Spawns a damage-dealer prefab at the anchor's position and triggers it at once when
 * PreformExplode is called; nothing happens if no prefab is assigned.
 */
using UnityEngine;
using Assets.Scripts.Interactables.Base;
using Assets.Scripts.Audio;
using ActorEffects;
using Ui;
using Assets.Scripts.Messaging;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui.Effects;
using DG.Tweening;
using ActorAIBehaviour;

namespace Assets.Scripts.Interactables.StudioBossObj
{
    public class LegPunchStudio : MonoBehaviour
    {
        public GameObject AnchorToExplode;
        public GameObject DamageDealerPrefab;

        public void PreformExplode()
        {
            if(DamageDealerPrefab != null)
            {
                // The spawned object must carry a DamageDealerBase component, which is looked up
                // and triggered right after instantiation.
                GameObject explObj = Instantiate(DamageDealerPrefab, AnchorToExplode.transform.position, Quaternion.identity);

                ((DamageDealerBase)explObj.GetComponent(typeof(DamageDealerBase))).DealDamage(string.Empty);
            }
        }
    }
}
