/*
 * Shows a summary of one save slot (slot id, character name, last played date, last open location)
 * in a panel that is hidden or shown only through its CanvasGroup's alpha. Awake builds the four
 * localized titles and starts the panel invisible. Callers then either pass a save to
 * SetSaveGameSlotAndShow or call HideInfo. Each line is a localized title wrapped in a rich-text
 * color tag, followed by a space and the save's value.
 */
using Assets.Scripts.Ui.CharacterSelect;
using I2.Loc;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.MainMenu
{
    public class MainMenuSaveGameSlotInfo : MonoBehaviour
    {
        public Text slotName;
        public Text characterType;
        public Text lastPlayerDate;
        public Text LastOpenLocation;
        private DynamicLocalizedString slotNameTitleDL;
        private DynamicLocalizedString characterTypeTitleDL;
        private DynamicLocalizedString lastPlayerDateDL;
        private DynamicLocalizedString lastOpenLocationDL;
        private CanvasGroup cg;
        /// <summary>
        /// The last save passed in; null means there is nothing to fill in.
        /// </summary>
        private Engine.SaveGame.SaveGameData saveGame;

        /// <summary>
        /// Unity UI rich-text tags; they render as color only on Text components with rich text
        /// enabled.
        /// </summary>
        private string colorStyleStart = "<color=#F32DFFFF>";
        private string colorStyleEnd = "</color>";

        void Awake()
        {
            slotNameTitleDL = new DynamicLocalizedString(LocalizationStrings.MAINMENU_SAVEGAMENAME, LocalizationStrings.Category_UI);
            characterTypeTitleDL = new DynamicLocalizedString(LocalizationStrings.MAINMENU_CHARACTERTYPE, LocalizationStrings.Category_UI);
            lastPlayerDateDL = new DynamicLocalizedString(LocalizationStrings.MAINMENU_LASTPLAYERDATE, LocalizationStrings.Category_UI);
            lastOpenLocationDL = new DynamicLocalizedString(LocalizationStrings.MAINMENU_LASTOPENLOC, LocalizationStrings.Category_UI);
            cg = GetComponent<CanvasGroup>();
            // Hidden through alpha only; the GameObject stays active.
            cg.alpha = 0;
        }

        public void HideInfo()
        {
            ShowInfoInternal(false);
        }

        public void SetSaveGameSlotAndShow(Engine.SaveGame.SaveGameData s)
        {
            // Visibility is set before the save is stored. With null, the panel hides and
            // UpdateInfo returns early, so the Text components keep the previous slot's text while
            // invisible.
            if (s == null)
            {
                ShowInfoInternal(false);
            }
            else
            {
                ShowInfoInternal(true);
            }
            saveGame = s;
            UpdateInfo();
        }

        private void UpdateInfo()
        {            
            if (saveGame == null)
            {
                return;
            }
            slotName.text = colorStyleStart + slotNameTitleDL.Value + colorStyleEnd + " " + saveGame.SlotId;
            // The name comes from the first CharacterSelectUi character entry whose CharacterType
            // matches the save's player type; with no type set, the line is a single space.
            characterType.text = (saveGame.IsCharTypeSetted()) ? colorStyleStart + characterTypeTitleDL.Value + colorStyleEnd + " " + CharacterSelectUi.
                instance.CharDatas.Chars.Where(c => c.CharacterType == saveGame.GetPlayerType()).FirstOrDefault().Name : " ";
            lastPlayerDate.text = colorStyleStart + lastPlayerDateDL.Value + colorStyleEnd + " " + saveGame.GetLastPlayedDate();
            LastOpenLocation.text = colorStyleStart + lastOpenLocationDL.Value + colorStyleEnd + " " +saveGame.GetLastAvailableLevelName();
        }

        private void ShowInfoInternal(bool show)
        {
            // cg is assigned only in Awake, so a call that arrives before Awake changes nothing.
            if (cg == null)
            {
                return;
            }

            cg.alpha = show ? 1 : 0;
        }
    }
}
