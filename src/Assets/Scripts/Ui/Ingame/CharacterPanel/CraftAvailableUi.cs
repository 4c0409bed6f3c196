/*
 * Shows a craft hint while the inventory holds components for a craft but is not ready to craft,
 * checked each frame after Init.
 */
using Kino;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel {
	public class CraftAvailableUi : MonoBehaviour {
		private          CharacterInventory    inventory;
		private          CanvasGroup           cg;
		private          bool                  isInit;
		private          bool                  _isShowing = true;

		public void Init(CharacterInventory inv) {
			inventory = inv;
			cg = GetComponent<CanvasGroup>();
			// _isShowing starts true, so this call registers a change and hides the panel.
			ShowPanel(false);
			isInit = true;
		}


		public void ShowPanel(bool isShowing) {
			if (_isShowing != isShowing) {
				_isShowing = isShowing;
				if (_isShowing) {
					cg.alpha = 1;
				} else {
					cg.alpha = 0;
				}
			}
		}

		public void Update() {
			if ( !isInit ) {
				return;
			}
			
			ShowPanel( inventory.inventoryCraftController.HasComponentsForCraft && !inventory.inventoryCraftController.ReadyForCraft );
		}
	}
}
