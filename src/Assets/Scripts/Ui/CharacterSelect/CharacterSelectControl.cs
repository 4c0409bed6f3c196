/*
 * Turns left and right navigation on a selectable into slides of the character carousel and submit
 * into starting the game, forwarding each input to the CharacterSelectUi singleton.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

namespace Assets.Scripts.Ui.CharacterSelect
{
    public class CharacterSelectControl : Selectable, ISubmitHandler
    {
        public void StartUpdate()
        {
            StartCoroutine(SetSelectedObjectCor());
        }

        public void StopUpdate()
        {
            StopCoroutine(SetSelectedObjectCor());
        }

        /// <summary>
        /// Waits one frame before selecting this object, so selection is set after the current
        /// frame's UI processing.
        /// </summary>
        private IEnumerator SetSelectedObjectCor()
        {
            yield return null;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Only left and right are taken over; up, down and no direction fall through to the normal
        /// Selectable navigation.
        /// </summary>
        public override void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    {
                        DecreaseValue();
                        break;
                    }
                case MoveDirection.Right:
                    {
                        IncreaseValue();
                        break;
                    }
                default:
                    base.OnMove(eventData);
                    break;
            }
        }

        public void IncreaseValue()
        {
            CharacterSelectUi.instance.SlideRight();
        }

        public void DecreaseValue()
        {
            CharacterSelectUi.instance.SlideLeft();
        }

        /// <summary>
        /// Submitting, for example with a controller's confirm button, calls the same start handler
        /// as the start button.
        /// </summary>
        public void OnSubmit(BaseEventData eventData)
        {
            CharacterSelectUi.instance.OnStartPressed();
        }
    }
}
