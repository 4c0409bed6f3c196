/*
 * Singleton technical screen, registered by object name and in Awake like the other screens; its
 * empty OnBackPressed override makes back presses do nothing here.
 */
using Ui.Base;
using UnityEngine;

namespace Ui.Technical
{
	public class TechnicalUi : BaseUi
	{
		private static TechnicalUi _instance;

		public static TechnicalUi instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.Find("TechnicalUi").GetComponent<TechnicalUi>();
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
			base.gameObject.name = "TechnicalUi";
			_instance = this;
		}

		public override void OnBackPressed()
		{
		}
	}
}
