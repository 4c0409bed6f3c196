// Stand-in of UnityEngine.UI selectables: Selectable (selection, navigation), Button, Slider, Scrollbar, InputField.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c;
                c.normalColor = Color.white;
                c.highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f);
                c.pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f);
                c.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
                return c;
            }
        }
    }

    [Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None,
            Automatic,
            Explicit
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public Graphic targetGraphic;

        /// <summary>
        /// Only the component's own flag counts here, unlike Unity, which also requires every
        /// enclosing CanvasGroup to allow interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es != null && !es.alreadySelecting)
            {
                es.SetSelectedGameObject(gameObject);
            }
        }

        public Selectable FindSelectableOnLeft() { return FindSelectable(navigation.selectOnLeft, -1f, 0f); }
        public Selectable FindSelectableOnRight() { return FindSelectable(navigation.selectOnRight, 1f, 0f); }
        public Selectable FindSelectableOnUp() { return FindSelectable(navigation.selectOnUp, 0f, 1f); }
        public Selectable FindSelectableOnDown() { return FindSelectable(navigation.selectOnDown, 0f, -1f); }

        // Explicit links are followed as set; automatic navigation takes the nearest interactable selectable
        // lying in the direction (distance divided by the cosine to the direction, smallest wins).
        private Selectable FindSelectable(Selectable explicitTarget, float dx, float dy)
        {
            if (navigation.mode == Navigation.Mode.Explicit)
            {
                return explicitTarget;
            }
            if (navigation.mode == Navigation.Mode.None)
            {
                return null;
            }
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = float.MaxValue;
            foreach (Selectable s in Object.FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.isActiveAndEnabled || !s.IsInteractable() || s.navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                Vector3 to = s.transform.position;
                float vx = to.x - from.x;
                float vy = to.y - from.y;
                float along = vx * dx + vy * dy;
                if (along <= 0f)
                {
                    continue;
                }
                float score = (vx * vx + vy * vy) / along;
                if (score < bestScore)
                {
                    bestScore = score;
                    best = s;
                }
            }
            return best;
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: next = FindSelectableOnLeft(); break;
                case MoveDirection.Right: next = FindSelectableOnRight(); break;
                case MoveDirection.Up: next = FindSelectableOnUp(); break;
                case MoveDirection.Down: next = FindSelectableOnDown(); break;
            }
            if (next != null && next.isActiveAndEnabled)
            {
                next.Select();
            }
        }

        // State visuals (colour tints) are not drawn, so the pointer and selection handlers only mark the event.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // A left press selects here whatever the navigation mode, unlike Unity, which skips
            // the selection when the mode is None.
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable())
            {
                Select();
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();

        [SerializeField]
        private float m_Value;

        // Clamped to minValue..maxValue (rounded when wholeNumbers); onValueChanged fires when it changes.
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    v = (float)Math.Round(v);
                }
                if (v == m_Value)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        public ScrollEvent onValueChanged = new ScrollEvent();

        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable, ISubmitHandler
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public bool isFocused { get; private set; }

        /// <summary>
        /// Focus is set at once and without checks here, unlike Unity, which only requests
        /// activation for the next update and ignores the call when the field is inactive or not
        /// interactable.
        /// </summary>
        public void ActivateInputField()
        {
            isFocused = true;
        }

        public void DeactivateInputField()
        {
            isFocused = false;
        }

        // Selecting the field activates it for typing; leaving it ends the edit.
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            ActivateInputField();
        }
    }
}
