/*
 * Serializable record of one objective: the level it belongs to, its title key, its state, its
 * optional and hidden flags, and the stat and amount awarded when it is done.
 */
using System;

[Serializable]
public class LevelObjective
{
	public string LevelName;
	public string Title;
	public ObjectiveBase.ObjectiveState State;
	public bool IsOptional;
	public bool IsHidden;

	public ObjectiveBase.ObjectiveDoneStat DoneStat;
	public int DoneStatValue;

	public LevelObjective(string lvlName, string title, ObjectiveBase.ObjectiveState state, bool isOptional, bool isHidden, ObjectiveBase.ObjectiveDoneStat doneStat, int doneVal)
	{
		LevelName = lvlName;
		Title = title;
		State = state;
		IsOptional = isOptional;
		IsHidden = isHidden;

		DoneStat = doneStat;
		DoneStatValue = doneVal;
	}
}
