/*
 * Holds a volume level between 0 and 1, shown as an Image fill amount. The level moves in steps of
 * delta or is set through Value, and onVolumeChange is raised after every update, including the
 * one in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
	public class PHOptionsVolumeSlider : MonoBehaviour
	{
		public delegate void OnVolumeChange();

		public Image volumeImage;

		public float delta = 0.05f;

		private float _value;

		public OnVolumeChange onVolumeChange;

		private void Awake()
		{
			UpdateValues();
		}

		public void IncreaseValue()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Click, Vector3.zero);
			// With delta 0.05, 0.98 steps to 1.03, which is clamped to 1.
			_value += delta;
			_value = Mathf.Clamp(_value, 0f, 1f);
			UpdateValues();
		}

		public void DecreaseValue()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Click, Vector3.zero);
			_value -= delta;
			_value = Mathf.Clamp(_value, 0f, 1f);
			UpdateValues();
		}

		public float Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = Mathf.Clamp(value, 0f, 1f);
				UpdateValues();
			}
		}

		private void UpdateValues()
		{
			volumeImage.fillAmount = _value;
			if (this.onVolumeChange != null)
			{
				this.onVolumeChange();
			}
		}
	}
}
