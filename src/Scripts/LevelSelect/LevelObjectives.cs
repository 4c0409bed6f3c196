/*
 * Serializable list of objectives for one level, which the constructor starts out empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelObjectives
{
	public string LevelName;
	public string CreatedTime;

	public List<LevelObjective> LevelObjs;

	public LevelObjectives()
	{
		LevelObjs = new List<LevelObjective>();
	}
}
