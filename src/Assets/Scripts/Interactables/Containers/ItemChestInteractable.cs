/*
 * Opens a chest that drops one random item filtered through LevelItemChest. If a poster is linked
 * and its view check fails, the player is told the failCombination text from the FSM category and
 * nothing drops. Otherwise OnGetItem events fire and up to 50 random draws look for an allowed
 * prefab. The open sound then plays, the item spawns at the drop position or in place of the chest
 * and is registered, and the chest is marked used.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui;
using Interactables.Base;

namespace Interactables.Containers
{
    ///<summary>
    ///Chest with random loot. LevelItemChest decides which loot is allowed.
    ///</summary>
    public class ItemChestInteractable : ItemContainerInteractable
    {
        public string failCombination;
        public bool useDestroyAnim = true;
        public AudioBank.AudioSample OpenAudio = AudioBank.AudioSample.Box_Break;

        public override void DropItemCallback(GameObject activator, Interaction interaction)
        {
            // The second check covers the remaining poster cases, when there is no poster or its
            // view check passes.
            if (poster != null && !poster.GetView())
            {
                EpisodeController.instance.characters.GetPlayerCharacter(0).hud.Say(LocalizationStrings.Get(failCombination, LocalizationStrings.Category_FSM));
                return;
            }

            if (poster == null || poster.GetView())
            {
                foreach (var eftEvent in OnGetItem)
                {
                    if (eftEvent == null) continue;
                    eftEvent.Invoke();
                }
                if (itemPrefabs.Count > 0)
                {
                    var unlocked = false;
                    var b = 0;
                    // Drawing stops at the first allowed name or after 50 tries. If none is
                    // allowed, activeItemPrefab keeps its earlier value, such as the pick made in
                    // the base class Awake.
                    while (!unlocked && b < 50)
                    {
                        int baseIndex = Random.Range(0, itemPrefabs.Count);
                        var tempPrefabFile = itemPrefabs[baseIndex];
                        b++;
                        if (LevelItemChest.ItemAllowed(tempPrefabFile.name))
                        {
                            activeItemPrefab = tempPrefabFile;
                            unlocked = true;
                        }
                    }
                }
                AppController.instance.audio.PlayOneShot(OpenAudio, new Vector3());

                var prefab = GameObject.Instantiate(activeItemPrefab);
                if (useDropPos)
                {
                    prefab.transform.position = dropPosition.transform.position;
                }
                else
                {
                    // Without a drop position, the item appears where the chest stood and the
                    // chest object is deactivated.
                    prefab.transform.position = transform.position;
                    transform.gameObject.SetActive(false);
                }
                prefab.transform.rotation = Quaternion.identity;

                var prefabIo = prefab.GetComponent<InteractableObject>();

                if(useDestroyAnim)
                    EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ChestOpen, transform);

                EpisodeController.instance.interactables.RegisterInteractabe(prefabIo);

                // isUsed stops the base GetInteractions from offering the interaction again, and
                // io.isUsed is set on the shared interactable object as well.
                isUsed = true;
                io.isUsed = true;
            }
        }
    }
}
