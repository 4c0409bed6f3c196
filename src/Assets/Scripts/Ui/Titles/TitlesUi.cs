/*
 * Singleton titles screen that quits the application on a back press or when OnTitlesShown runs,
 * but only after Show has set showing; either call then clears the flag.
 */
using Ui.Base;
using UnityEngine;

namespace Ui.Titles
{
	public class TitlesUi : BaseUi
	{
		private static TitlesUi _instance;

		private bool showing;

		public static TitlesUi instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.Find("TitlesUi").GetComponent<TitlesUi>();
				}
				return _instance;
			}
			private set
			{
				_instance = value;
			}
		}

		private static void ResetSingleton()
		{
			_instance = null;
		}

		public override void Awake()
		{
			base.Awake();
			base.gameObject.name = "TitlesUi";
			_instance = this;
		}

		public override void Show()
		{
			showing = true;
			base.Show();
		}

		public override void OnBackPressed()
		{
			if (showing)
			{
				// Application.Quit has no effect in the Unity editor, so only this log appears
				// there.
				Debug.Log("Exiting");
				Application.Quit();
			}
			showing = false;
		}

		public void OnTitlesShown()
		{
			if (showing)
			{
				Debug.Log("Exiting OnShown");
				Application.Quit();
			}
			showing = false;
		}
	}
}
