/*
 * A screen with no behaviour of its own beyond BaseUi; the instance getter finds the object named
 * HowToPlayUi, a name Awake gives its own object.
 */
using Ui.Base;
using UnityEngine;

namespace Ui.HowToPlay {
	public class HowToPlayUi : BaseUi {
		private static HowToPlayUi _instance;

		public HowToPlayUi() {
		}

		public static HowToPlayUi instance
		{
			get
			{
				if (_instance == null)
					_instance = GameObject.Find("HowToPlayUi").GetComponent<HowToPlayUi>();

				return _instance;
			}
			private set
			{
				_instance = value;
			}
		}

		static void ResetSingleton() {
			_instance = null;
		}

		public override void Awake() {
			base.Awake();

			gameObject.name = "HowToPlayUi";
		}
	}
}
