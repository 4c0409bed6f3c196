/*
 * Cycles a Selectable through a list of strings. Left and right moves step the index with
 * wraparound, UpdateValues shows the entry in text and raises the serialized onValueChanged
 * UnityEvent, and onValueChangeDel fires only for those user steps. A PHOptionsVolumeSlider on the
 * same object is stepped along with the index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui
{
	public class SelectField : Selectable
	{
		public delegate void OnValueChangeDel();

		[Serializable]
		public class SelectEvent : UnityEvent<int>
		{
		}

		public List<string> values;

		public int _selectedIndex;

		public Text text;

		private PHOptionsVolumeSlider volumeSlider;

		public OnValueChangeDel onValueChangeDel;

		[SerializeField]
		private SelectEvent m_OnValueChanged = new SelectEvent();

		public int currentSelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				// Clamps instead of wrapping: with 3 values, 5 becomes 2 and -1 becomes 0. This
				// path raises onValueChanged but not onValueChangeDel.
				_selectedIndex = Mathf.Clamp(value, 0, values.Count - 1);
				UpdateValues();
			}
		}

		private void Awake()
		{
			volumeSlider = GetComponent<PHOptionsVolumeSlider>();
		}

		public override void OnMove(AxisEventData eventData)
		{
			if (eventData.moveDir == MoveDirection.Left)
			{
				DecreaseValue();
			}
			else if (eventData.moveDir == MoveDirection.Right)
			{
				IncreaseValue();
			}
			else
			{
				// Up and down still go to the base navigation, which moves focus to other
				// controls.
				base.OnMove(eventData);
			}
		}

		public void IncreaseValue()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Click, Vector3.zero);
			_selectedIndex++;
			// Wraps around: with 3 values, index 2 steps to 0.
			if (_selectedIndex >= values.Count)
			{
				_selectedIndex = 0;
			}
			// The slider steps by its own delta, separately from the index.
			if (volumeSlider != null)
			{
				volumeSlider.IncreaseValue();
			}
			UpdateValues();
			UpdateSetTextColor(base.colors.highlightedColor);
			if (onValueChangeDel != null)
			{
				onValueChangeDel();
			}
		}

		public void DecreaseValue()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Click, Vector3.zero);
			_selectedIndex--;
			if (_selectedIndex < 0)
			{
				_selectedIndex = values.Count - 1;
			}
			if (volumeSlider != null)
			{
				volumeSlider.DecreaseValue();
			}
			UpdateValues();
			UpdateSetTextColor(base.colors.highlightedColor);
			if (onValueChangeDel != null)
			{
				onValueChangeDel();
			}
		}

		public void UpdateValues()
		{
			if (text != null)
			{
				text.text = values[_selectedIndex];
			}
			m_OnValueChanged.Invoke(_selectedIndex);
		}

		public string GetSelectedValue()
		{
			return values[_selectedIndex];
		}

		/// <summary>
		/// Needs an exact, case-sensitive match and takes the first one; with no match the index
		/// stays and no event is raised.
		/// </summary>
		public void SetIndexByString(string value)
		{
			for (int i = 0; i < values.Count; i++)
			{
				string text = values[i];
				if (value == text)
				{
					_selectedIndex = i;
					UpdateValues();
					break;
				}
			}
		}

		public SelectEvent onValueChanged
		{
			get
			{
				return m_OnValueChanged;
			}
			set
			{
				m_OnValueChanged = value;
			}
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			UpdateSetTextColor(base.colors.highlightedColor);
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			base.OnDeselect(eventData);
			UpdateSetTextColor(base.colors.normalColor);
		}

		public void UpdateSetTextColor(Color col)
		{
			if (text != null)
			{
				text.color = col;
			}
		}
	}
}
