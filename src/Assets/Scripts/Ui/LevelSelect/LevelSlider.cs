/*
 * Builds a row of scenery objects, one per level the save marks available, ordered by level index
 * and spaced padding apart along x. It tracks which entry is selected. SlideLeft, SlideRight and
 * ForceSelect move the selection within the list and return that entry's LevelMeta, and Update
 * eases the row so the selected entry moves to the root's origin. Selecting an entry activates it
 * and sets it selected so it rocks; the entry being left is deactivated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ui.LevelSelect
{
	/// <summary>
	/// handles off screen instantiation of the slider scenery 
	/// </summary>
	public class LevelSlider : MonoBehaviour
	{
		public float padding;
		public float slideSpeed;

		private int currentSelectedIndex;
		private List<LevelSelectScenery> buttons = new List<LevelSelectScenery>();

		public Transform sceneryRoot;

		/// <summary>
		/// Destroys the previous row first, so Init can be called each time the screen opens.
		/// Entries start inactive; the caller shows one through ForceSelect.
		/// </summary>
		public void Init(List<LevelMeta> levels)
		{
			foreach (Transform transform in sceneryRoot.transform)
			{
				Destroy(transform.gameObject);
			}

			var filteredLevels = levels.OrderBy(l => l.index).ToList();

			buttons.Clear();
			for (var i = 0; i < filteredLevels.Count; i++)
			{
				var levelMeta = filteredLevels[i];
				var levelAvailable = AppController.instance.saveGame.saveGameSlotController.IsLevelAvailable(levelMeta.index);
				if (!levelAvailable)
					continue;
				
				var sceneryGo = Instantiate(levelMeta.levelSelectSceneryPrefab);
				sceneryGo.transform.SetParent(sceneryRoot);
				sceneryGo.transform.localScale = Vector3.one;
				sceneryGo.transform.localPosition = new Vector3(i * padding, 0, 0);
				sceneryGo.transform.localRotation = Quaternion.identity;
				sceneryGo.SetActive(false);
				
				LevelSelectScenery levelButton = sceneryGo.GetComponent<LevelSelectScenery>();
				
				levelButton.Init(levelMeta);
				
				buttons.Add(levelButton);
			}

			buttons[currentSelectedIndex].selected = true;
		}

		public void Update()
		{
			// Covers 4 × deltaTime of the remaining distance each frame, so the row eases in; at
			// 60 fps that is about 6.7% per frame.
			sceneryRoot.transform.localPosition = Vector3.Lerp(sceneryRoot.transform.localPosition,
				new Vector3(-currentSelectedIndex * padding, 0f, 0f), 4f * Time.deltaTime);
		}

		public LevelMeta SlideRight()
		{
			SetButtonActive(GetButtonById(currentSelectedIndex), false);

			currentSelectedIndex++;
			// Clamping holds the selection on the last entry at the right end instead of wrapping.
			currentSelectedIndex = Mathf.Clamp(currentSelectedIndex, 0, buttons.Count - 1);

			SetButtonActive(GetButtonById(currentSelectedIndex), true);

			return GetCurrentLevelMeta();
		}

		public LevelMeta SlideLeft()
		{
			SetButtonActive(GetButtonById(currentSelectedIndex), false);

			currentSelectedIndex--;
			currentSelectedIndex = Mathf.Clamp(currentSelectedIndex, 0, buttons.Count - 1);

			SetButtonActive(GetButtonById(currentSelectedIndex), true);

			return GetCurrentLevelMeta();
		}

		public LevelMeta ForceSelect(int index)
		{
			if (buttons.Count <= 0)
				return null;

			// index is 1-based, so ForceSelect(1) picks the first entry, and out-of-range values
			// land on the nearest end.
			index = index - 1;
			SetButtonActive(GetButtonById(currentSelectedIndex), false);

			currentSelectedIndex = Mathf.Clamp(index, 0, buttons.Count - 1);

			SetButtonActive(GetButtonById(currentSelectedIndex), true);

			return GetCurrentLevelMeta();
		}

		private LevelMeta GetCurrentLevelMeta()
		{
			return buttons[currentSelectedIndex].levelMeta;
		}

		private void SetButtonActive(LevelSelectScenery btn, bool active)
		{
			btn.selected = active;
			btn.gameObject.SetActive(active);
		}

		private LevelSelectScenery GetButtonById(int id)
		{
			int corrId = Mathf.Clamp(id, 0, buttons.Count);
			return buttons[corrId];
		}

		public void Hide()
		{
		}

	}
}
