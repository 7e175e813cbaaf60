using UnityEngine;

public class P_Levels : ALRORIOSingleton<P_Levels>
{
	public int CurrentLevelNum;
	public LevelData[] Levels;

	void Start()
	{
		// ScoreSystem only raises a best score whose key exists.
		if (!PlayerPrefs.HasKey("LevelGui " + CurrentLevelNum))
			PlayerPrefs.SetInt("LevelGui " + CurrentLevelNum, 0);
	}
}
