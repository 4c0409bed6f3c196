/*
 * Shows an icon and an uppercased text prompt, caches its transform and skips SetActive calls that
 * would not change its state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Shared
{
	public class KeyPrompt : MonoBehaviour
	{
		public Image icon;

		public Text text;

		public Transform cashedTransform;

		private bool active = true;

		public void Awake()
		{
			cashedTransform = base.transform;
		}

		public void Setup(string promptText)
		{
			text.text = promptText.ToUpper();
		}

		public void SetActive(bool value)
		{
			// active starts true, so the object is assumed to be active when the component is
			// created.
			if (active != value)
			{
				base.gameObject.SetActive(value);
				active = value;
			}
		}
	}
}
