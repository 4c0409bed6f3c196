using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ui.UiController;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui.Base
{
    /// <summary>
    /// Base class for all ui class
    /// </summary>
    public abstract class BaseUi : MonoBehaviour
    {
        /// <value>Property <c>usesBackgroundCamera</c> tells ui controller if it needs to use bgcamera or not.</value>
        public bool usesBackgroundCamera = true;
        /// <value>Property <c>backgroundPosition</c> is used to move the background camera while the object is on.</value>
        public Vector3 backgroundPosition;
        /// <value>Property <c>defaultSelectedButton</c> is used to set default selected button.</value>
        public Selectable defaultSelectedButton;
        /// <value>Property <c>showCursor</c> is used to set the cursor visibility.</value>
        public bool showCursor;

        protected Animator animator;

        private GameObject lastselect;
        private List<GameObject> childrens = new List<GameObject>();

        [HideInInspector] public bool isHidding;

        public bool hidden { get; protected set; }
        public string identifier { get; protected set; }

        /// <summary>
        /// Children are cached once here, so children added later are not toggled by Show or
        /// OnHidden. Every UI starts out hidden.
        /// </summary>
        public virtual void Awake()
        {
            animator = GetComponent<Animator>();
            identifier = gameObject.name;
            hidden = true;

            foreach (Transform child in this.transform)
                childrens.Add(child.gameObject);
        }

        /// <summary>
        /// Shows the ui. It sets active the childrens of the ui object on, changes the animation from
        /// Hidden to Shown and sets default selected button as well as the current selected button.
        /// </summary>
        public virtual void Show()
        {
            // Children are activated immediately so the show animation has content. OnShown
            // activates them again at the end.
            foreach (var child in childrens)
                child.SetActive(true);

            animator.SetBool("Hidden", false);
            hidden = false;
            isHidding = false;
            Debug.Log("[UI] Showing UI" + identifier);

            // Selection is deferred one frame via the coroutine.
            if (defaultSelectedButton)
                StartCoroutine(SetSelectedObjectCor());
        }

        private IEnumerator SetSelectedObjectCor()
        {
            yield return null;
            // Clearing first makes the EventSystem send select events again even when the default
            // button was already selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton.gameObject);
            lastselect = defaultSelectedButton.gameObject;
        }

        /// <summary>
        /// When nothing is selected, the last selection is restored so keyboard and gamepad focus
        /// is not lost. Hide and OnBackPressed clear it to stop this.
        /// </summary>
        public virtual void Update()
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                if (lastselect != null)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    EventSystem.current.SetSelectedGameObject(lastselect);
                }
            }
            else
            {
                lastselect = EventSystem.current.currentSelectedGameObject;
            }
        }

        /// <summary>
        /// Hides the ui. It changes the animation from Shown to hidden and clears the current selected button.
        /// </summary>
        public virtual void Hide()
        {
            animator.SetBool("Hidden", true);
            hidden = true;
            // Resetting isHidding here lets OnBackPressed run again for the next screen.
            isHidding = false;
            lastselect = null;
        }

        public virtual void OnBackPressed()
        {
            Debug.Log("OnBackPressed" + isHidding);

            // Repeated back presses call GoBack only once until Show or Hide clears the flag.
            if (isHidding)
                return;

            isHidding = true;
            lastselect = null;
            UiController.UiController.instance.GoBack();
        }

        /// <summary>
        /// Called by animation after hiding the ui. As it deactivates all the childrens of the gameobject,
        /// this is how we are actually making ui objects invisible(their childrens are usually canvas).
        /// </summary>
        public virtual void OnHidden()
        {
            // Children are switched off only when the hide animation reaches its end event.
            foreach (var child in childrens)
                child.SetActive(false);
        }

        /// <summary>
        /// Called by animation after showing the ui.
        /// </summary>
        public virtual void OnShown()
        {
            foreach (var child in childrens)
                child.SetActive(true);

            // Cursor visibility is applied only once the show animation finishes, not in Show.
            Cursor.visible = showCursor;
        }

        public void UpdateControllerPrompt(int playerID)
        {
            // Passing true includes inactive children, so prompts on hidden canvases are updated
            // as well.
            List<DynamicPromptImage> images = GetComponentsInChildren<DynamicPromptImage>(true).ToList();
            
            foreach (var image in images)
            {
                image.UpdateImage(playerID);
            }
        }
    }
}
