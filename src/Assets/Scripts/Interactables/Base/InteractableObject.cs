/*
 * Makes a scene object interactable: Init gathers its colliders, interaction sources, item targets
 * and highlight outlines, places a HUD hook and creates a HUD entry when an icon is set. Other
 * code then asks it for interactions and item targets, tests range against its colliders and
 * toggles outlines, highlights and the HUD. Init must run before the distance tests, since
 * colliders stays null until then. DestroyHud unregisters the object from the episode's
 * interactables once a HUD exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cakeslice;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Ui.Ingame;
using Ui.Ingame.Interactions;
using UnityEngine;

namespace Interactables.Base
{
	public class InteractableObject : MonoBehaviour
	{
		public Sprite icon;
		public Transform hudHook;

		/// <summary>
		/// When true, only colliders on this GameObject count for range tests; otherwise child
		/// colliders count too, except those on another InteractableObject.
		/// </summary>
		public bool useOnlyLocalCollider;

		[NonSerialized]
		public List<Outline> higlightOutlines = new List<Outline>();

		[NonSerialized]
		public bool isActive;

		[NonSerialized]
		public bool isUsed;

		private List<Collider> colliders;
		private Explodable explodable;

		[NonSerialized]
		public InteractableHudUi hud;

		private List<InteractionSource> interactionSources = new List<InteractionSource>();
		private List<ItemTarget> itemTargetsInteractionSources = new List<ItemTarget>();

		public Action OnAddHud;
		public bool        EnabaledDrawGizmo = true;
		public bool inInventory;
		public String itemSource;

		public bool ignoreShowOutline;
		public bool isLocked;

		public void Init()
		{
			if (useOnlyLocalCollider)
			{
				colliders = GetComponents<Collider>().ToList();
			}
			else
			{
				// Child colliders that have their own InteractableObject belong to it, so a nested
				// interactable does not widen this object's range.
				colliders = GetComponentsInChildren<Collider>().Where(c => c.GetComponent<InteractableObject>() == null || c.GetComponent<InteractableObject>() == this).ToList();
			}

            foreach (Component source in GetComponents(typeof(InteractionSource)))
            {
                // Overwritten for each source, so after the loop it holds the type name of the
                // last InteractionSource found.
                itemSource = source.GetType().ToString();
                interactionSources.Add((InteractionSource)source);
            }

            foreach (Component targetInteractionSource in GetComponents(typeof(ItemTarget)))
            {
                itemTargetsInteractionSources.Add((ItemTarget)targetInteractionSource);
            }

            // Outlines added in code before Init are kept; only an empty list is filled with every
            // Outline in the children.
            if (higlightOutlines.Count == 0)
            {
                higlightOutlines.AddRange(GetComponentsInChildren<Outline>());
            }

            // Read before FindOrCreateChildTransform, which may fill hudHook, so a hook that was
            // already assigned is never moved.
            bool hasManualHudPosition = hudHook != null;

            MonoBehaviourExtensions.FindOrCreateChildTransform(gameObject, "HudHook", ref hudHook, Vector3.zero);

            if (icon != null)
            {
                hud = IngameUi.instance.AddInteractableHud(this);
                IEnumerable<Renderer> renderers = higlightOutlines.Select(h => h.GetComponent<Renderer>());
                Vector3 pos = Vector3.zero, ext = Vector3.zero;
                // The hook goes to the average of the outlined renderers' bounds centers: centers
                // (0,0,0) and (2,2,0) put it at (1,1,0).
                foreach (Renderer renderer in renderers)
                {
                    pos += renderer.bounds.center;
                    ext += renderer.bounds.extents;
                }

                ext.x = 0;
                pos /= renderers.Count();

                if (!hasManualHudPosition)
                {
                    hudHook.position = pos;
                }

                // Runs after the HUD exists and the hook is placed, and only for objects that have
                // an icon.
                if (OnAddHud != null)
                         OnAddHud();
            }

            // Every object starts with outlines and HUD hidden after Init.
            SetOutlinesEnabled(false);
            SetOutlineColor(0);

            explodable = GetComponent<Explodable>();
        }

        public void SetOutlineColor(int newColor)
		{
			foreach (Outline highlightOutline in higlightOutlines)
			{
				highlightOutline.color = newColor;
			}
		}

        public IEnumerable<Interaction> GetActiveInteractions(CharacterBase user)
        {
            // Deferred: each source is asked for its interactions only when the result is
            // enumerated, so the user's state at that moment decides the list.
            return interactionSources.SelectMany(i => i.GetInteractions(user));
        }

        public IEnumerable<ItemTarget> GetItemTargets()
        {
            // Returns the stored list itself, not a copy.
            return itemTargetsInteractionSources;
        }
        
		public void SetOutlinesEnabled(bool newState)
		{
			// While the episode's time machine is paused, any request is treated as disable, and
			// isActive records the forced value.
			if(EpisodeController.instance.timeMachine.IsPaused())
				newState = false;

            isActive = newState;

			// With ignoreShowOutline set, an enable request takes the disable path, so the HUD
			// stays hidden too.
			if (newState && !ignoreShowOutline)
			{
				foreach (Outline highlightOutline in higlightOutlines)
				{
					if (highlightOutline != null)
					{
						highlightOutline.SetEnabled();
					}
				}
				if(hud != null)
				{
					hud.Show();
				}
			}
			else
			{
				foreach (Outline highlightOutline in higlightOutlines)
				{
					if (highlightOutline != null)
					{
						highlightOutline.SetDisabled();
					}
				}

				if(hud != null)
				{
					hud.Hide();
				}
			}
		}

		public bool TestDistance(Vector3 position, float range)
		{
			// Anything more than 50 units from the transform fails here before any collider bounds
			// are checked.
			if(Vector3.Distance(position, transform.position) > 50)
			{
				return false;
			}

			// Measures to the nearest point on each collider's bounding box; an empty collider
			// list makes Min throw InvalidOperationException.
			float shortestDistance = colliders.Min(col => Vector3.Distance(position, col.ClosestPointOnBounds(position)));

			return shortestDistance <= range;
		}

		/// <summary>
		/// Same test without the 50 unit cutoff, comparing squared distances, so range 2 is checked
		/// against 4; with no colliders shortestDistance stays float.MaxValue.
		/// </summary>
		public bool TestDistanceFast(Vector3 position, float range)
		{
			float shortestDistance = float.MaxValue;

			for(int i = 0; i < colliders.Count; ++i)
			{
				float distance = Vector3.SqrMagnitude(position - colliders[i].ClosestPointOnBounds(position));
				if(distance < shortestDistance)
				{
					shortestDistance = distance;
				}
				// Counts every collider check on a shared static counter.
				EpisodeControllerInteractables.IntCount++;
			}
			
			return shortestDistance <= range * range;
		}
		
		/// <summary>
		/// Acts on ItemHighlight components on the same objects as the outlines; outlines without
		/// one are skipped.
		/// </summary>
		public void RemoveHighlights()
		{
			foreach (Outline highlightOutline in higlightOutlines)
			{
				ItemHighlight hightlightede = highlightOutline.GetComponent<ItemHighlight>();
				if (hightlightede != null)
				{
					hightlightede.Disable();
				}
			}
		}
        /// <summary>
        /// Same lookup as RemoveHighlights, but passes state to each ItemHighlight instead of
        /// disabling it.
        /// </summary>
        public void SetHighlightEnabled(bool state)
        {
            foreach (Outline highlightOutline in higlightOutlines)
            {
                ItemHighlight hightlightede = highlightOutline.GetComponent<ItemHighlight>();
                if (hightlightede != null)
                {
                    hightlightede.SetHighlight(state);
                }
            }
        }

        void OnDrawGizmos()
		{
		}
		public void DestroyHud()
		{
			RemoveHighlights();
			
			// Everything but the highlight removal happens only when a HUD exists; the object is
			// then marked used, unregistered, and its icon cleared.
			if(hud != null)
			{
				isUsed = true;
				EpisodeController.instance.interactables.UnregisterInteractable(this);
				MonoBehaviour.Destroy(hud.gameObject);
				icon = null;
			}
		}
    } 
}
