/*
 * Turns UI navigation into level browsing. Left and right moves step the main menu's level slider,
 * refresh the level details screen and play a swipe sound; other directions fall back to normal
 * Selectable navigation, and submit starts the chosen level. StartUpdate must run for this control
 * to become the EventSystem's selected object and receive these events.
 */
using System.Collections;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui.LevelSelect
{
	/// <summary>
	/// selectable control to trigger left and right slider movement and also handle on GO action
	/// </summary>
	public class LevelSelectControl : Selectable, ISubmitHandler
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
		/// Waits one frame, then selects this control so move and submit events reach it.
		/// </summary>
		private IEnumerator SetSelectedObjectCor()
		{
			yield return null;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
		
		public override void OnMove(AxisEventData eventData)
		{
			if (eventData.moveDir == MoveDirection.Left)
			{
				DecreaseValue();
			}
			else if(eventData.moveDir == MoveDirection.Right)
			{
				IncreaseValue();
			}
			else
			{
				base.OnMove(eventData);
			}
		}

		public void OnSubmit(BaseEventData eventData)
		{
			LevelSelectUi.instance.StartGame();
		}
		
		public void IncreaseValue()
		{
			LevelSelectUi.instance.UpdateLevelDetails(MainMenuController.instance.levelSlider.SlideRight());
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Swipe);
		}

		public void DecreaseValue()
		{
			LevelSelectUi.instance.UpdateLevelDetails(MainMenuController.instance.levelSlider.SlideLeft());
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Swipe);
		}
		
	}
}
