using UnityEngine;

/// <summary>
/// Does the engine's part: loads a level the way its scene file would, by making its objects and
/// setting what the inspector would, and runs its frames.
/// </summary>
public static class Scene
{
	const float FrameTime = 1 / 60f;
	public static PoliceModule Police;

	/// <summary>
	/// Loads a level of the given parking type and runs its first frame, in which the round starts.
	/// </summary>
	public static void Load(ParkingChecker.TypeOfParking type)
	{
		Engine.NewScene();
		GameObject menu = new GameObject("Menu");
		foreach (string screen in new[] { "Game", "Win", "Failed" })
			Child(menu, screen);
		menu.AddComponent<Menu>();
		GameObject levels = new GameObject("Levels");
		levels.AddComponent<P_Levels>().Levels = new[] { new LevelData { TimeToComplete = 60 } };
		levels.AddComponent<MinuteCounter>();

		GameObject vehicles = new GameObject("Vehicles");
		vehicles.AddComponent<VehicleSelection>().PlayableVehicles = new[] { Vehicle("Car"), Vehicle("Van") };
		vehicles.AddComponent<ReferenceManager>();

		GameObject target = new GameObject("TargetSpot");
		target.AddComponent<TargetSpot>();
		target.transform.position = new Vector3(0, 0, 60);
		GameObject pickupSpot = new GameObject("TargetPickupSpot");
		pickupSpot.AddComponent<TargetPickupSpot>();
		pickupSpot.transform.position = new Vector3(0, 0, 30);
		Child(pickupSpot, "Image").AddComponent<Renderer>();

		ParkingChecker checker = new GameObject("ParkingChecker").AddComponent<ParkingChecker>();
		checker.CurrentParkingRequired = type;
		checker.pickupItem = Item("Parcel", pickupSpot.transform.position);
		checker.PickUpAnimation = new[] { checker.pickupItem.AddComponent<Animation>() };
		checker.PickUpAnimation[0].states.Add(new AnimationState { length = 1 });
		checker.pickupPlayerItem = vehicles.GetComponent<VehicleSelection>().PlayableVehicles[0].transform.Find("Cargo").gameObject;
		checker.deliverItem = Item("Delivered", target.transform.position);
		checker.trailerHingeJoint = new GameObject("Trailer");
		checker.trailerHingeJoint.transform.position = pickupSpot.transform.position;
		checker.trailerHingeJoint.AddComponent<HingeJoint>();
		checker.trailerHingeJoint.AddComponent<TrailerColisionDetection>();
		checker.trailerHingeLimiter = Child(checker.trailerHingeJoint, "Limiter");

		GameObject police = new GameObject("Police");
		police.AddComponent<AudioSource>();
		Child(police, "Light");
		Police = police.AddComponent<PoliceModule>();

		GameObject wheel = new GameObject("SteeringWheel");
		wheel.AddComponent<SteeringWheel>();
		wheel.AddComponent<SteeringWheelMenu>();
		new GameObject("GameManager").AddComponent<GameManager>();
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Runs frames for the given seconds.
	/// </summary>
	public static void Play(float seconds)
	{
		for (float played = 0; played < seconds; played += FrameTime)
			Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Puts the driven car on the spot, as the physics would after the player drove it there:
	/// distance units back from it, turned by angle degrees and moving at speed.
	/// </summary>
	public static void Park(Transform spot, float distance = 0, float angle = 0, float speed = 0)
	{
		Transform car = ALRORIOSingleton<ReferenceManager>.I.player.transform;
		car.rotation = Quaternion.AngleAxis(angle, Vector3.up) * spot.rotation;
		car.position = spot.position - spot.forward * distance;
		car.GetComponent<Rigidbody>().velocity = car.forward * speed;
	}

	/// <summary>
	/// Plays the touch screen: one finger at x, y in the given phase for a frame.
	/// </summary>
	public static void Touch(TouchPhase phase, float x, float y)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Hands the trailer's hitch the driven car's contact, as the physics would.
	/// </summary>
	public static void TouchHitch()
	{
		ALRORIOSingleton<TrailerColisionDetection>.I.gameObject.SendMessage("OnTriggerEnter", ALRORIOSingleton<ReferenceManager>.I.player.GetComponent<BoxCollider>());
	}

	static GameObject Vehicle(string name)
	{
		GameObject vehicle = new GameObject(name);
		vehicle.AddComponent<CarControl>();
		vehicle.AddComponent<Player>().fire = Child(vehicle, "Fire");
		vehicle.GetComponent<Player>().fire.SetActive(false);
		vehicle.AddComponent<ScoreSystem>();
		vehicle.AddComponent<CarVisuals>();
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<BoxCollider>();
		Child(vehicle, "Audio");
		Child(vehicle, "AudioStart");
		Child(vehicle, "Cargo").AddComponent<Renderer>();
		return vehicle;
	}

	static GameObject Item(string name, Vector3 position)
	{
		GameObject item = new GameObject(name);
		item.transform.position = position;
		item.AddComponent<Renderer>();
		item.AddComponent<BoxCollider>();
		return item;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
