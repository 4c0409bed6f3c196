using UnityEngine;

namespace Ui.LevelSelect
{
	/// <summary>
	/// The stuff that spins around its vertical axis in the selection screen. i.e. LevelSlider.
	/// </summary>
	public class LevelSelectScenery : MonoBehaviour
	{
		public LevelMeta levelMeta;
		public bool selected;

		public void Init(LevelMeta levelMeta)
		{
			this.levelMeta = levelMeta;
		}
		
		public void Update()
		{
			if (this.selected)
			{
				// PingPong over 0..10 minus 5 sways the selected scenery between -5 and +5 degrees
				// about its vertical axis.
				var quaternion = Quaternion.Euler(0, Mathf.PingPong(Time.time, 10) - 5, 0);
				transform.localRotation = quaternion;
			}
			else
			{
				// Unselected scenery is held at its rest rotation.
				transform.localRotation = Quaternion.identity;
			}
		}
	}
}
