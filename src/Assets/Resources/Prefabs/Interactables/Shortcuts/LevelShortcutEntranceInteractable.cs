/*
 * Makes one end of a LevelShortcut offer a USE interaction and forward its activation to the
 * parent LevelShortcut. On first use it spawns a LocationNode at its own position and registers it
 * with the current location's nodes. The shortcut then hands that node to its police pursuit
 * check. In multiplayer games the entrance offers no interactions, removes its highlights and
 * destroys any HUD as soon as one is added.
 */
using UnityEngine;
using System.Collections.Generic;
using Interactables.Base.Misc;
using Interactables.Base;
using System.Collections;
using Interactables.Base.Interactions;
using UnityEngine.Events;

using AllTheTags = PigeonCoopToolkit.AllTheTags.Internal.AllTheTags;

namespace Interactables.Shortcuts {
    public class LevelShortcutEntranceInteractable : MonoBehaviour, InteractionSource {
        public InteractableObject io;
        private LevelShortcut shortcut;
        public GameObject locationNodeGO;
        public LocationNode locationNode;

        public void Awake() {
            // Found on this object or an ancestor; GetInteractions and UseCallBack both depend on
            // it being set.
            shortcut = GetComponentInParent<LevelShortcut>();
            io = GetComponent<InteractableObject>();
        }

        public void Start() {
            if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer) {
                io.RemoveHighlights();
                // Replaces the HUD hook so any HUD created later is removed at once.
                io.OnAddHud = () => { Destroy(io.hud.gameObject); };
            }
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user) {
            // Driving users and multiplayer sessions get an empty list, not null.
            if (user.animations.isDriving || AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer) {
                return new List<Interaction>();
            }

            List<Interaction> list = new List<Interaction>();

            list.Add(new GenericInteraction(
                shortcut.contextHelpDLString.Value,
                InteractionType.USE,
                io,
                UseCallBack
            ));
            return list;
        }

        private void UseCallBack(GameObject activator, Interaction interaction) {
            // Must run before UseCallback, because the shortcut reads locationNode while handling
            // the jump.
            CreateLocationNode();
            shortcut.UseCallback(activator.GetComponent<PlayerCharacter>(), this);
        }

        private void CreateLocationNode() {
            // A node created once is reused for every later jump from this entrance.
            if (locationNodeGO != null) {
                return;
            }

            locationNodeGO = (GameObject)Object.Instantiate(Resources.Load("LocationNode"));
            // The node is parented under the current location's "_Nodes" child and placed on this
            // entrance.
            locationNodeGO.transform.parent = EpisodeController.instance.locations.currentLocation.transform.FindChild("_Nodes");
            locationNodeGO.transform.position = this.gameObject.transform.position;
            locationNode = locationNodeGO.GetComponent<LocationNode>();
            locationNode.fraction = ActorFraction.COP;
            locationNode.nodeType = LocationNodeType.GENERIC;
            EpisodeController.instance.locations.currentLocation.nodes.RegisterNode(locationNode);
        }
    }
}
