/*
 * Sets the attached Text to the localized "Skip" string in upper case, once on Awake.
 */
using Ui;
using UnityEngine;
using UnityEngine.UI;

public class SkipButtonCutscenes : MonoBehaviour 
{
	void Awake ()
	{
	    var text = GetComponent<Text>();
        text.text = LocalizationStrings.Get("Skip", LocalizationStrings.Category_Interactable).ToUpper();
	}

    
}
