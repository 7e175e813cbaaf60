using UnityEngine;

/// <summary>
/// Counts the round's time down; when it is up the round fails.
/// </summary>
public class MinuteCounter : ALRORIOSingleton<MinuteCounter>
{
	private float timeLeft;

	public void ResetTimer()
	{
		timeLeft = GetLevelData().TimeToComplete;
	}

	void Update()
	{
		if (!ALRORIOSingleton<GameManager>.I.inGame)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			ALRORIOSingleton<GameManager>.I.EndRound("Failed");
		}
	}

	public float GetLeftTime()
	{
		return timeLeft;
	}

	/// <summary>
	/// The seconds taken so far.
	/// </summary>
	public float GetScoreTime()
	{
		return GetLevelData().TimeToComplete - timeLeft;
	}

	public LevelData GetLevelData()
	{
		return ALRORIOSingleton<P_Levels>.I.Levels[ALRORIOSingleton<P_Levels>.I.CurrentLevelNum];
	}
}
