/*
 * Fills one player's panel on the character select screen. UpdateCurrentCharacterInfo gets the
 * chosen character's data through CharacterSelectUi and shows its localized name, its preview
 * sprite and the current difficulty mode. UpdateLabel sets the heading from the game type and the
 * player id.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Ui.CharacterSelect;
using Engine.SaveGame;

public class CurrentSelectCharacterInfo : MonoBehaviour
{
	public Text label;
	public Text characterName;
	public Text difficultyMode;
	public Image characterPrewiev;
	public Selectable defaultButton;

	private string text;


	private void Awake()
	{
		
	}

	/// <summary>
	/// For playerId 1 the character type comes from the app context; any other id uses the player
	/// type stored in the current save. The difficulty text is the options list entry at
	/// CurrentGameMode's enum value.
	/// </summary>
	public void UpdateCurrentCharacterInfo(int playerId)
	{
		Debug.Log("UpdateCurrentCharacterInfo" + playerId);
		CharacterData data = null;


		if (playerId == 1)
		{
			data = CharacterSelectUi.instance.GetCharDataByType(AppController.instance.context.secondCharacterType);
		}
		else
		{
			SaveGameData save = AppController.instance.saveGame.GetCurrentSaveGameData();
			data = CharacterSelectUi.instance.GetCharDataByType(save.GetPlayerType());
		}

		characterName.text = Ui.LocalizationStrings.Get(data.Name, Ui.LocalizationStrings.Category_Characters);
		difficultyMode.text = AppController.instance.context.options.GetDiffcultyModeListAllTypes()[(int) AppController.instance.context.CurrentGameMode];
		characterPrewiev.sprite = data.CharPreview;

		characterPrewiev.SetNativeSize();
	}
	
	

	public void UpdateLabel(int playerId)
	{
		string keyStr = string.Empty;

		// In a single-player game every id gets the same label. Otherwise playerId 1 gets the
		// Player2 key and any other id gets the Player1 key.
		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
		{
			keyStr = Ui.LocalizationStrings.Get("Button/SelectCharacterLabel", Ui.LocalizationStrings.Category_UI);
		}
		else 
		{
			keyStr = Ui.LocalizationStrings.Get("Labels/SlectCharacterPlayer1", Ui.LocalizationStrings.Category_UI);
			if(playerId == 1)
			{
				keyStr = Ui.LocalizationStrings.Get("Labels/SlectCharacterPlayer2", Ui.LocalizationStrings.Category_UI);
			}
		}
		
		label.text = keyStr;
	}
}
