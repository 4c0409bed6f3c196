/*
 * Asset holding a character's name and a list of portraits, each labelled with an emotion name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DialogCharacter : ScriptableObject
{
	public string characterName;
	public List<Emotion> emotions;

	[Serializable]
	public class Emotion
	{
		public Sprite portrait;
		public string emotionName;
	}

}
