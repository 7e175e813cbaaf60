using System;
using UnityEngine;

/// <summary>
/// Plays one round of a level as a player would and prints what the game did, then turns the
/// steering wheel with one touch.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string typeName = args.Length > 0 ? args[0] : "Normal";
		if (!Enum.IsDefined(typeof(ParkingChecker.TypeOfParking), typeName))
		{
			Console.WriteLine("Unknown type " + typeName + ". Types: " + string.Join(", ", Enum.GetNames(typeof(ParkingChecker.TypeOfParking))));
			return 1;
		}
		ParkingChecker.TypeOfParking type = Enum.Parse<ParkingChecker.TypeOfParking>(typeName);
		Scene.Load(type);
		Report("Loaded " + typeName);

		if (type == ParkingChecker.TypeOfParking.Trailer)
			Scene.TouchHitch();
		for (int stage = 0; stage < 2 && ALRORIOSingleton<GameManager>.I.inGame; stage++)
		{
			GameObject spot = ALRORIOSingleton<ParkingChecker>.I.getCurrentSpot();
			// The seconds it takes the player to drive there.
			Scene.Play(5);
			Scene.Park(spot.transform);
			Scene.Play(2);
			Report("Parked on " + spot.name);
		}

		// Loads the level again, since the won round has taken the wheel from the player.
		Scene.Load(type);
		Scene.Touch(TouchPhase.Began, 148, 248);
		Scene.Touch(TouchPhase.Moved, 248, 148);
		Console.WriteLine("Wheel turned a quarter clockwise: steering " + ALRORIOSingleton<SteeringWheel>.I.GetAngle());
		Scene.Touch(TouchPhase.Ended, 248, 148);
		Scene.Play(1);
		Console.WriteLine("Wheel let go: steering " + ALRORIOSingleton<SteeringWheel>.I.GetAngle());
		return 0;
	}

	static void Report(string step)
	{
		Player player = ALRORIOSingleton<ReferenceManager>.I.player;
		bool policeOn = Scene.Police.GetComponent<AudioSource>().enabled;
		Console.WriteLine(step + ": picked up " + ALRORIOSingleton<ParkingChecker>.I.IsPickedUp()
			+ ", driving " + player.gameObject.name
			+ ", police " + (policeOn ? Vector3.Distance(Scene.Police.transform.position, player.transform.position).ToString("0.0") + " behind" : "hidden")
			+ ", screen " + Menu.Instance.ActiveMenuScreen.name
			+ ", score " + player.GetComponent<ScoreSystem>().roundScore);
	}
}
