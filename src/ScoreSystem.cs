using UnityEngine;

public class ScoreSystem : MonoBehaviour
{
	[Tooltip("This is the score you hve gotten for the round")]
	public int roundScore;
	[Tooltip("This is the total score at the end of the round")]
	public int totalScore;

	[Tooltip("This is the time left for the score work out")]
	private float timeLeft;				/// The time you have left in the round
	public float timeTaken;
	private float newScore;
	public float startingScore = 10000;



	/// <summary>
	/// Resets the score at the start of each round.
	/// </summary>
	public void ResetScore() 
	{
		roundScore = 0;
		// This overwrites the inspector value every round.
		startingScore = 10000;
	}
	public void AddScore(int amount)
	{
		roundScore = roundScore + amount;
	}
	public void LoseScore(int amount)
	{
		roundScore = roundScore - amount;
	}
	
	public void ScoreWorkOutNew()
	{
		timeTaken = ALRORIOSingleton<MinuteCounter>.I.GetScoreTime();

		// Both floats are cast to int on their own, so time is truncated. The int overload of
		// Random.Range gives 10 to 14. For example, 100 seconds at a rate of 12 gives 10000 - 1200
		// = 8800, and long rounds can go negative.
		totalScore = (int)startingScore - (int)timeTaken * Random.Range(10, 15);
	
		CalculateEndOfRoundScore(totalScore);
	}
	
	public void CalculateEndOfRoundScore(int amount)
	{
		roundScore = roundScore + amount;
		
		// The best score per level is only raised when a key for that level already exists;
		// nothing here creates it. totalScore is cleared only in that case.
		if(PlayerPrefs.HasKey("LevelGui " + ALRORIOSingleton<P_Levels>.I.CurrentLevelNum))
		{
			int score = PlayerPrefs.GetInt("LevelGui " + ALRORIOSingleton<P_Levels>.I.CurrentLevelNum);
			if(score < roundScore) PlayerPrefs.SetInt("LevelGui " + ALRORIOSingleton<P_Levels>.I.CurrentLevelNum, roundScore);
			//Saving Score
			totalScore = 0;
		}
	}
}
