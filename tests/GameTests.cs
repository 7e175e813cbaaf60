using UnityEngine;
using Xunit;

// The game keeps its singletons in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static Player Car => ALRORIOSingleton<ReferenceManager>.I.player;
	static ParkingChecker Checker => ALRORIOSingleton<ParkingChecker>.I;
	static Transform Target => ALRORIOSingleton<TargetSpot>.I.transform;
	static Transform PickupSpot => ALRORIOSingleton<TargetPickupSpot>.I.transform;
	static string ScreenShown => Menu.Instance.ActiveMenuScreen.name;
	static int Score => Car.GetComponent<ScoreSystem>().roundScore;
	static float Steering => ALRORIOSingleton<SteeringWheel>.I.GetAngle();

	/// <summary>
	/// The alpha FadeScript moves; 1 is fully shown and 0 faded out.
	/// </summary>
	static float Alpha(GameObject item) { return item.GetComponent<Renderer>().material.color.a; }

	[Fact]
	public void NormalParkingWinsNoseInOrReversedWhenStillOnTheSpot()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Normal);
		// Each of the next four placements breaks one condition in turn (3 units short, turned 20
		// degrees, moving at 1.5, then on fire), and since nothing replays the round, the one
		// assert below covers all four.
		Scene.Park(Target, distance: 3);
		Scene.Play(1);
		Scene.Park(Target, angle: 20);
		Scene.Play(1);
		Scene.Park(Target, speed: 1.5f);
		Scene.Play(1);
		Scene.Park(Target);
		Car.fire.SetActive(true);
		Scene.Play(1);
		Assert.Equal("Game", ScreenShown);

		Car.fire.SetActive(false);
		Scene.Play(0.1f);
		int score = Score;
		Assert.Equal("Win", ScreenShown);
		Assert.InRange(score, 9900, 9999);
		// Another second must leave the score as it was, so a won round is scored once.
		Scene.Play(1);
		Assert.Equal(score, Score);

		Scene.Load(ParkingChecker.TypeOfParking.Normal);
		// Turned 175 degrees the car stands reversed on the spot, which also wins.
		Scene.Park(Target, angle: 175);
		Scene.Play(0.1f);
		Assert.Equal("Win", ScreenShown);
	}

	[Fact]
	public void RacingWinsOnDistanceAloneAtAnyAngleWhileMoving()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Racing);
		// 3 units away does not win even after a second, while 2 units wins at once, though the
		// car is turned 90 degrees and moving at 20.
		Scene.Park(Target, distance: 3, angle: 90, speed: 20);
		Scene.Play(1);
		Assert.Equal("Game", ScreenShown);
		Scene.Park(Target, distance: 2, angle: 90, speed: 20);
		Scene.Play(0.1f);
		Assert.Equal("Win", ScreenShown);
	}

	[Fact]
	public void PickupTakesTheItemThenDeliversItOnTheTargetSpot()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Pickup);
		// Parking on the target before the pickup does nothing; the current spot stays the pickup
		// spot.
		Scene.Park(Target);
		Scene.Play(0.1f);
		Assert.Equal("Game", ScreenShown);
		Assert.Same(PickupSpot.gameObject, Checker.getCurrentSpot());

		Scene.Park(PickupSpot);
		Scene.Play(0.1f);
		Assert.Same(Target.gameObject, Checker.getCurrentSpot());
		Assert.True(Checker.PickUpAnimation[0].isPlaying);
		Assert.Equal(1, Alpha(Checker.pickupItem));
		// The extra 1.1 seconds after the animation give the item's alpha time to go from 1 to 0.
		Scene.Play(Checker.PickUpAnimationDuration + 1.1f);
		Assert.Equal(0, Alpha(Checker.pickupItem));
		Assert.Equal(1, Alpha(Checker.pickupPlayerItem));

		Scene.Park(Target);
		Scene.Play(1.1f);
		Assert.Equal("Win", ScreenShown);
		Assert.Equal(1, Alpha(Checker.deliverItem));
		Assert.Equal(0, Alpha(Checker.pickupPlayerItem));
	}

	[Fact]
	public void TrailerIsHitchedOnlyAfterTheHitchIsTouched()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Trailer);
		// Standing on the pickup spot without touching the hitch does not hitch the trailer.
		Scene.Park(PickupSpot);
		Scene.Play(0.1f);
		Assert.False(Checker.IsPickedUp());

		Scene.TouchHitch();
		Scene.Play(2);
		// Two seconds after the touch the hinge holds the car's Rigidbody and the limiter is off.
		Assert.Same(Car.rigidbody, Checker.trailerHingeJoint.hingeJoint.connectedBody);
		Assert.False(Checker.trailerHingeLimiter.activeSelf);
		Scene.Park(Target);
		Scene.Play(0.1f);
		Assert.Equal("Win", ScreenShown);
	}

	[Fact]
	public void TakeoverDrivesTheSecondVehicleUntilTheLevelIsReplayed()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Takeover);
		GameObject[] vehicles = ALRORIOSingleton<VehicleSelection>.I.PlayableVehicles;
		// The first car arrives still moving at 0.5; after the takeover it is braked, stopped and
		// silent, and the second vehicle is the one driven.
		Scene.Park(PickupSpot, speed: 0.5f);
		Scene.Play(2);
		Assert.Same(vehicles[1], Car.gameObject);
		Assert.True(Car.GetComponent<CarControl>().enabled);
		Assert.Equal(1, vehicles[0].GetComponent<CarControl>().handbrakeInput);
		Assert.Equal(0, vehicles[0].rigidbody.velocity.magnitude);
		Assert.False(vehicles[0].transform.Find("Audio").gameObject.activeSelf);

		// Replaying must select the first vehicle again and hand it the controls.
		ALRORIOSingleton<GameManager>.I.StartRound();
		Assert.Same(vehicles[0], ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle);
		Assert.Same(vehicles[0], Car.gameObject);
		Assert.True(Car.GetComponent<CarControl>().enabled);
	}

	[Fact]
	public void ReplayPutsThePickupAndTheTrailerBack()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Pickup);
		Scene.Park(PickupSpot);
		Scene.Play(3);
		// Three seconds cover the pickup animation and fade, so the replay must undo a finished
		// pickup: item shown, cargo hidden, marker shown, animation stopped and rewound.
		ALRORIOSingleton<GameManager>.I.StartRound();
		Assert.False(Checker.IsPickedUp());
		Assert.Equal(1, Alpha(Checker.pickupItem));
		Assert.Equal(0, Alpha(Checker.pickupPlayerItem));
		Assert.Equal(1, Alpha(PickupSpot.Find("Image").gameObject));
		Assert.False(Checker.PickUpAnimation[0].isPlaying);
		Assert.Equal(0, Checker.PickUpAnimation[0].states[0].time);

		Scene.Load(ParkingChecker.TypeOfParking.Trailer);
		Scene.TouchHitch();
		Scene.Park(PickupSpot);
		Scene.Play(2);
		ALRORIOSingleton<GameManager>.I.StartRound();
		Assert.Null(Checker.trailerHingeJoint.hingeJoint.connectedBody);
		Assert.True(Checker.trailerHingeLimiter.activeSelf);
		Assert.False(ALRORIOSingleton<TrailerColisionDetection>.I.colided);
	}

	[Fact]
	public void PoliceClosesInAfterThePickupAsTheTimeRunsOut()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Pickup);
		Scene.Play(1);
		Assert.False(Scene.Police.GetComponent<AudioSource>().enabled);
		Assert.False(Scene.Police.transform.Find("Light").gameObject.activeSelf);

		Scene.Park(PickupSpot);
		// After Load's first frame about 59.98 of the 60 seconds are left, so this one frame of
		// about 29.98 seconds leaves exactly 30.
		Engine.Frame(ALRORIOSingleton<MinuteCounter>.I.GetLeftTime() - 30);
		Assert.True(Scene.Police.transform.Find("Light").gameObject.activeSelf);
		Assert.Equal(51.5f, Vector3.Distance(Scene.Police.transform.position, Car.transform.position), 2);

		// A single 31-second frame overruns the 30 left, so MinuteCounter fails the round in that
		// frame's Update; the police then ends 3 units from the car.
		Engine.Frame(31);
		Scene.Play(0.1f);
		Assert.Equal("Failed", ScreenShown);
		Assert.False(ALRORIOSingleton<GameManager>.I.PlayerEnabled);
		Assert.True(Scene.Police.GetComponent<AudioSource>().enabled);
		Assert.Equal(3, Vector3.Distance(Scene.Police.transform.position, Car.transform.position), 2);
	}

	[Fact]
	public void ScoreLosesTenToFourteenPerWholeSecondAndOnlyRaisesTheBest()
	{
		// PlayerPrefs outlives earlier tests in the run, so the best score starts from 0 here.
		PlayerPrefs.SetInt("LevelGui 0", 0);
		Scene.Load(ParkingChecker.TypeOfParking.Normal);
		// 5.5 plus 0.1 plus the load frame is about 5.62 seconds, 5 whole ones, so at 10 to 14 per
		// second the loss is one of 50 to 70 in steps of 5.
		Engine.Frame(5.5f);
		Scene.Park(Target);
		Engine.Frame(0.1f);
		int best = Score;
		Assert.Contains(10000 - best, new[] { 50, 55, 60, 65, 70 });
		Assert.Equal(best, PlayerPrefs.GetInt("LevelGui 0"));

		Scene.Load(ParkingChecker.TypeOfParking.Normal);
		// About 20.62 seconds, 20 whole ones, lose 200 to 280, giving 9720 to 9800; that is below
		// the first score, so the stored best must not change.
		Engine.Frame(20.5f);
		Scene.Park(Target);
		Engine.Frame(0.1f);
		Assert.InRange(Score, 9720, 9800);
		Assert.Equal(best, PlayerPrefs.GetInt("LevelGui 0"));
	}

	[Fact]
	public void SteeringWheelTurnsWhileHeldAndSpringsBack()
	{
		Scene.Load(ParkingChecker.TypeOfParking.Normal);
		// With the default Position the wheel's centre is 148,148, so the finger starts 100 above
		// it and moves to 100 right of it: a quarter turn, half of maximumAngle.
		Scene.Touch(TouchPhase.Began, 148, 248);
		Scene.Touch(TouchPhase.Moved, 248, 148);
		Assert.Equal(0.5f, Steering, 3);
		// Going on past the bottom to the left makes three quarters of a turn, more than
		// maximumAngle allows, so the steering stops at 1.
		Scene.Touch(TouchPhase.Moved, 150, 48);
		Scene.Touch(TouchPhase.Moved, 48, 148);
		Assert.Equal(1, Steering);
		Scene.Touch(TouchPhase.Ended, 48, 148);
		Scene.Play(1);
		Assert.Equal(0, Steering);

		// 600,600 lies outside the wheel's rect, 20 to 276 on both axes, so this drag must not
		// turn it.
		Scene.Touch(TouchPhase.Began, 600, 600);
		Scene.Touch(TouchPhase.Moved, 700, 500);
		Scene.Touch(TouchPhase.Ended, 700, 500);
		Assert.Equal(0, Steering);

		// With the player disabled, touches on the wheel must be ignored.
		ALRORIOSingleton<GameManager>.I.DisablePlayer();
		Scene.Touch(TouchPhase.Began, 148, 248);
		Scene.Touch(TouchPhase.Moved, 248, 148);
		Assert.Equal(0, Steering);
	}
}
