/*
 * Runs a character selection screen. It steps an index through the CharDatas character list and
 * fills the title, description, poster and objectives panel for the current entry. On start, it
 * stores the chosen type either as the second multiplayer character or in the current save slot,
 * then returns to the level select screen. The static instance is looked up by scene object name,
 * so Awake renames its own GameObject first. OnShown starts CharacterSelectControl updates and
 * OnHidden stops them.
 */
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Ui.LevelSelect;
using UnityEngine;
using UnityEngine.UI;
using Ui;
using Ui.Base;
using Ui.LevelSelect;
using Ui.UiController;

namespace Assets.Scripts.Ui.CharacterSelect
{
    public class CharacterSelectUi : BaseUi
    {
        private static CharacterSelectUi _instance;

        public Text Title;
        public Text Descrition;
        public Image Poster;
        public Text Hint;
        public Text Features;

        public CharacterSelectControl CharacterSelectControl;
        public CharacterDataController CharDatas;
        private ObjectivesPanel _objsPanel;

        /// <summary>
        /// The getter looks the object up by name again whenever the cached reference is null. If
        /// no object has that name, GetComponent is called on null and throws.
        /// </summary>
        public static CharacterSelectUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("CharacterSelectUi").GetComponent<CharacterSelectUi>();
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        private static void ResetSingleton()
        {
            _instance = null;
        }
        private static void InitSingleton()
        {
            _instance = GameObject.Find("CharacterSelectUi").GetComponent<CharacterSelectUi>();
        }

        public int CharId { get; private set; }

        public override void Awake()
        {
            // The object must be renamed before InitSingleton so that GameObject.Find resolves to
            // this object.
            gameObject.name = "CharacterSelectUi";
            InitSingleton();
            base.Awake();
            // This must run before UpdateCharInfo, which writes into _objsPanel.
            InitObjective();

            UpdateCharInfo(0);
        }

        public override void OnShown()
        {
            Hint.text = new DynamicLocalizedString("characters_hint", LocalizationStrings.Category_Characters).Value.ToUpper();
            Features.text = new DynamicLocalizedString("Features:", LocalizationStrings.Category_Characters).Value.ToUpper();
            // The hint text is localized here but kept hidden.
            Hint.gameObject.SetActive(false);

            CharacterSelectControl.StartUpdate();

            UpdateCharInfo(0);

            GetComponentInChildren<DifficultyModeSelectWrapper>().OnShow();

            base.OnShown();
        }

        public override void OnHidden()
        {
            CharacterSelectControl.StopUpdate();
            base.OnHidden();
        }

        private void InitObjective()
        {
            _objsPanel = gameObject.transform.Find("ObjectivesPanel").GetComponent<ObjectivesPanel>();
            _objsPanel.Init(false);
        }

        public void SlideRight()
        {
            // CharId may step past the last index here; UpdateCharInfo wraps it back into range.
            CharId += 1;
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Swipe);
            UpdateCharInfo(CharId);
        }

        public void SlideLeft()
        {
            CharId -= 1;
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Swipe);
            UpdateCharInfo(CharId);
        }

        public void UpdateCharInfo(int id)
        {
            // Without a save slot controller, nothing is updated and CharId keeps whatever value
            // the caller set.
            if (AppController.instance.saveGame.saveGameSlotController == null)
            {
                return;
            }

            // The index wraps around at either end. With 3 characters, an id of -1 becomes 2 and
            // an id of 3 becomes 0.
            if (id < 0)
            {
                id = CharDatas.Chars.Count - 1;
            }
            else if (id >= CharDatas.Chars.Count)
            {
                id = 0;
            }

            CharId = id;
            var charData = CharDatas.Chars[CharId];
            Title.text = new DynamicLocalizedString(charData.Name, LocalizationStrings.Category_Characters).Value;
            Descrition.text = new DynamicLocalizedString(charData.Description, LocalizationStrings.Category_Characters).Value;

            var saveGameSlotController = AppController.instance.saveGame.saveGameSlotController;
            // If the save slot does not have this character available, the poster shows the locked
            // image instead.
            GameTween.ChangeSprite(Poster, saveGameSlotController.IsCharacterAvailable(charData.CharacterType) ? charData.CharPoster : charData.CharLock, 1f, 0.1f, 0.2f);
            _objsPanel.FillTextData(new DynamicLocalizedString(charData.Features, LocalizationStrings.Category_Characters).Value);
        }

        public void OnStartPressed()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);

            var characterType = CharDatas.Chars[CharId].CharacterType;
            // Unavailable characters cannot be started, except Darius, which passes this check
            // whether or not it is available.
            if (!AppController.instance.saveGame.saveGameSlotController.IsCharacterAvailable(characterType) &&
                characterType != EpisodeController.CharacterTypeE.Darius)
            {
                return;
            }

            // A nonzero player id means the second multiplayer player is choosing. That choice
            // goes only into the app context and is not written to the save.
            if (LevelSelectUi.instance.currPlayerIdForMultiplayer != 0)
            {
                AppController.instance.context.secondCharacterType = characterType;
            }
            else
            {
                AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData().SetPlayerType(characterType);
                AppController.instance.saveGame.saveGameSlotController.Save();
            }

            // The current player is switched in both branches before navigating back to level
            // select.
            LevelSelectUi.instance.ChangeCurrentPlayer();
            UiController.instance.GoToScreen(LevelSelectUi.instance.identifier);
        }

        public override void OnBackPressed()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Back);

            UiController.instance.GoToScreen(LevelSelectUi.instance.identifier);
        }

        /// <summary>
        /// Returns the first entry whose type matches and falls back to the list's first entry if
        /// none does. First() throws when the list is empty.
        /// </summary>
        public CharacterData GetCharDataByType(EpisodeController.CharacterTypeE type)
        {
            var data = CharDatas.Chars.First();
            foreach (var charData in CharDatas.Chars)
            {
                if (charData.CharacterType == type)
                {
                    data = charData;
                    break;
                }
            }

            return data;
        }
    }
}
