using UnityEngine;
using System.Collections;

/// <summary>
/// Starts and ends the round, and takes the player's control away while it is not theirs.
/// </summary>
public class GameManager : ALRORIOSingleton<GameManager>
{
	public bool inGame;
	public bool PlayerEnabled;

	void Start()
	{
		StartRound();
	}

	/// <summary>
	/// Starts the round, also to replay the level.
	/// </summary>
	public void StartRound()
	{
		ALRORIOSingleton<ParkingChecker>.I.ResetChecker();
		ALRORIOSingleton<ReferenceManager>.I.scoreSystem.ResetScore();
		ALRORIOSingleton<MinuteCounter>.I.ResetTimer();
		ALRORIOSingleton<SteeringWheel>.I.ResetWheel();
		Menu.Instance.ShowScreen("Game");
		inGame = true;
		EnablePlayer();
	}

	public void DisablePlayer()
	{
		PlayerEnabled = false;
		ALRORIOSingleton<ReferenceManager>.I.carControl.enabled = false;
	}

	public void EnablePlayer()
	{
		PlayerEnabled = true;
		ALRORIOSingleton<ReferenceManager>.I.carControl.enabled = true;
	}

	/// <summary>
	/// Plays the pickup animation and holds the player until it is done.
	/// </summary>
	public IEnumerator OnPickup()
	{
		ParkingChecker checker = ALRORIOSingleton<ParkingChecker>.I;
		DisablePlayer();
		foreach (Animation animation in checker.PickUpAnimation)
		{
			foreach (AnimationState state in animation)
			{
				state.speed = checker.PickUpAnimationReverse ? -checker.PickUpAnimationSpeed : checker.PickUpAnimationSpeed;
				state.time = checker.PickUpAnimationReverse ? state.length : 0;
			}
			animation.Play();
		}
		yield return new WaitForSeconds(checker.PickUpAnimationDuration);
		checker.FadePickupItems();
		// Not when the time ran out meanwhile.
		if (inGame)
			EnablePlayer();
	}

	public void OnWin()
	{
		EndRound("Win");
		ALRORIOSingleton<ParkingChecker>.I.FadeWinItems();
		ALRORIOSingleton<ReferenceManager>.I.scoreSystem.ScoreWorkOutNew();
	}

	/// <summary>
	/// Ends the round on the named screen. The player is disabled, so nothing is checked again.
	/// </summary>
	public void EndRound(string screenName)
	{
		inGame = false;
		DisablePlayer();
		Menu.Instance.ShowScreen(screenName);
	}
}
