/*
 * Offers a use interaction that, with probability chanceDrop, spawns a random item from
 * itemPrefList, hands it to the player character's inventory and plays a sound. Every use spends
 * one of itemCount, and the interaction is no longer offered once that reaches 0.
 */
using System.Collections.Generic;
using static Assets.Scripts.Audio.AudioBank;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using PigeonCoopToolkit.Vehicles.Car;
using UnityEngine;
using Ui;

namespace Interactables.Traps
{
    public class GetItemInteractable : MonoBehaviour, InteractionSource
    {
        InteractableObject io;
  
        public string useContext;
        DynamicLocalizedString contextHelpDLString;

        public List<Item> itemPrefList;
        public float chanceDrop = 1f;
        public int itemCount = 1;
        public AudioSample AudioOnActive;

        bool used = false;
    
        public void Awake()
        {
            io = GetComponent<InteractableObject>();
            contextHelpDLString = new DynamicLocalizedString(useContext, LocalizationStrings.Category_Interactable);;
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if(used || itemCount <= 0)
                return new List<Interaction>();

            var result = new List<Interaction>();
            result.Add(new GenericInteraction(
                contextHelpDLString.Value,
                InteractionType.USE,
                io,
                UseGetItem
            ));
            return result;
        }
        void UseGetItem(GameObject activator, Interaction interaction)
        {
            // Item highlights are turned off on every use, whether or not an item drops.
            var checkers = GetComponentsInChildren<ItemHighlight>();
            foreach(var h in checkers)
            {
                h.Disable();
            }

            io.DestroyHud();

            // Random.value lies in 0–1, so a chanceDrop of 0.25 drops on about a quarter of uses.
            if(chanceDrop > Random.value)
            {
                DropItem();
                // Falls back to a default sound when none is set.
                if (AudioOnActive == AudioSample.None) AudioOnActive = AudioSample.Broken_Tech_Stuff;
                AppController.instance.audio.PlayOneShot(AudioOnActive, transform.position);
            }
            // Spent even when nothing dropped, so an itemCount of 1 allows a single use.
            itemCount--;
        }

        void DropItem()
        {
            if(itemPrefList.Count <= 0)
                return;

            // Spawned as a child of this object, registered as interactable, then taken by the
            // episode's player character rather than by activator.
            var itemGo = Instantiate(itemPrefList[Random.Range(0, itemPrefList.Count)].gameObject, transform);
            var item = itemGo.GetComponent<Item>();
            var io = itemGo.GetComponent<InteractableObject>();
            var inventory = EpisodeController.instance.characters.GetPlayerCharacter().GetComponent<CharacterInventory>();
            EpisodeController.instance.interactables.RegisterInteractabe(io);
            inventory.TakeItem(item);
        }
    }
}
