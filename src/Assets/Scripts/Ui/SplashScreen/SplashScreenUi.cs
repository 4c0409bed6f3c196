/*
 * Singleton splash screen: Awake names its object SplashScreenUi and stores itself, so instance
 * looks the object up by name only if it is read before Awake.
 */
using Ui.Base;
using UnityEngine;

namespace Ui.SplashScreen
{
	public class SplashScreenUi : BaseUi
	{
		private static SplashScreenUi _instance;

		public static SplashScreenUi instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.Find("SplashScreenUi").GetComponent<SplashScreenUi>();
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
			base.gameObject.name = "SplashScreenUi";
			_instance = this;
		}
	}
}
