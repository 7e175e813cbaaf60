/*
 * Detects when the player's vehicle has parked at a spot, and runs the pickup stage that some
 * levels have before that. Update calls CheckParking each frame while the car control is enabled.
 * CheckSpot compares the player with either the pickup spot or the final spot, chosen by the
 * shared pickedUp flag. For Pickup, Trailer and Takeover levels, the first success at the pickup
 * spot hooks the trailer or swaps vehicles, starts the GameManager pickup routine and sets
 * pickedUp. A later success at TargetSpot calls OnWin. ResetChecker clears the flag and puts
 * items, trailer, vehicles and animations back, using FadeItem to show or hide objects.
 */
using UnityEngine;

public class ParkingChecker : ALRORIOSingleton<ParkingChecker>
{
    [Tooltip("Turn this on if you want to see the players angle and distance from the parking spot")]
    public bool debug = false;
	[Tooltip("This is the type of parking required, right now it is not implemented anymore but might be in the future")]
	public TypeOfParking CurrentParkingRequired;
	public Animation[] PickUpAnimation;
	[Tooltip("For pickup and Trailer, if true pickup spot will fade out and dissapear on pickup")]
	public bool fadeOutOnPickup = true;
	public bool PickUpAnimationReverse = true;
	public float PickUpAnimationSpeed = 4;
	public float PickUpAnimationDuration = 1.5f;
    [Tooltip("Only for pickup type required, if selected will cross fade on pickup")]
    public bool crossFadeOnPickup = true;
	[Tooltip("Only for trailer type required")]
	public GameObject trailerHingeJoint;
	[Tooltip("Only for trailer type required")]
	public GameObject trailerHingeLimiter;
	[Tooltip("Only for pickup type required, deactivates item when picked up")]
	public GameObject pickupItem;
	[Tooltip("Only for pickup type required, shows item on car when picked up")]
	public GameObject pickupPlayerItem;
	[Tooltip("Only for pickup type required, activates delivered item uppon delivery")]
	public GameObject deliverItem;
	/// <summary>
	/// Last measured angle in degrees between the spot's forward and the player's forward, from 0
	/// to 180.
	/// </summary>
	private float _angle;
	[Tooltip("This is the angle we are aiming for, if we are within this range then we are parked aslong as we are within distance also")]
	public float _angleThreshold;
	[Tooltip("This is the distance we want to achieve before we can park")]
	public float _distThreshold;
    [Tooltip("This is your current distance from the TargetSpot[S]")]
    [SerializeField]
    private float _distance;
    /// <summary>
    /// False until the pickup stage succeeds; it decides which spot CheckSpot tests and which spot
    /// getCurrentSpot returns.
    /// </summary>
    private bool pickedUp = false;

    public enum TypeOfParking
	{
		Takeover,
		Trailer,
		Pickup,
		Normal,
		Racing
	}

    protected override void Awake()
    {
        base.Awake();
		// Both thresholds set here replace any inspector values when the object wakes.
		_distThreshold = 2.5f;
		_angleThreshold = 15f;
    }


    public void ResetChecker()
    {
        pickedUp = false;

	    if (CurrentParkingRequired == TypeOfParking.Pickup)
	    {
	        // Looks up the carried item by the name of the object now assigned, searching the
	        // whole player hierarchy, so the field must already hold a non-null object with that
	        // name.
	        pickupPlayerItem = FindChild(ALRORIOSingleton<ReferenceManager>.I.player.transform, pickupPlayerItem.name);

			// Instant reset: the ground item is shown again while the carried and delivered copies
			// are hidden; the second argument false means show and true means hide.
			FadeItem(pickupItem, false, true, crossFadeOnPickup);
			FadeItem(pickupPlayerItem, true, true, crossFadeOnPickup);
            FadeItem(deliverItem, true, true, crossFadeOnPickup);
	        if(fadeOutOnPickup)
	            FadeItem(ALRORIOSingleton<TargetPickupSpot>.I.gameObject.transform.Find("Image").gameObject, false, true, fadeOutOnPickup);
	    }
	    else if (CurrentParkingRequired == TypeOfParking.Trailer)
	    {
	        // Detaches the trailer, re-enables the limiter and clears the collision flag, so the
	        // trailer must be touched again before it can be hooked.
	        trailerHingeJoint.hingeJoint.connectedBody = null;
	        trailerHingeLimiter.SetActive(true);
	        ALRORIOSingleton<TrailerColisionDetection>.I.colided = false;
	        if (fadeOutOnPickup)
	            FadeItem(ALRORIOSingleton<TargetPickupSpot>.I.gameObject.transform.Find("Image").gameObject, false, true, fadeOutOnPickup);
	    }
	    else if (CurrentParkingRequired == TypeOfParking.Takeover)
	    {
	        var vehicles = ALRORIOSingleton<VehicleSelection>.I.PlayableVehicles;

	        // Hands control back to vehicle 0: with the player disabled, vehicle 1 is healed,
	        // braked, stopped, silenced and loses its visuals, then vehicle 0 is selected, healed,
	        // stopped and re-enabled.
	        ALRORIOSingleton<GameManager>.I.DisablePlayer();
	        vehicles[0].GetComponent<CarVisuals>().enabled = true;
	        vehicles[1].GetComponent<CarVisuals>().enabled = false;
	        vehicles[1].GetComponent<Player>().ResetHealth();
	        vehicles[1].GetComponent<CarControl>().handbrakeInput = 1f;
	        vehicles[1].rigidbody.velocity = Vector3.zero;
	        vehicles[1].transform.Find("Audio").gameObject.SetActive(false);
	        if (vehicles[1].transform.Find("AudioStart"))
	            vehicles[1].transform.Find("AudioStart").gameObject.SetActive(false);

	        ALRORIOSingleton<VehicleSelection>.I.currentVehicleIndex = 0;
	        ALRORIOSingleton<VehicleSelection>.I.SelectVehicle();
	        vehicles[0].GetComponent<Player>().ResetHealth();
	        vehicles[0].rigidbody.velocity = Vector3.zero;
	        vehicles[0].transform.Find("Audio").gameObject.SetActive(true);
	        ALRORIOSingleton<GameManager>.I.EnablePlayer();

	        if (fadeOutOnPickup)
	            FadeItem(ALRORIOSingleton<TargetPickupSpot>.I.gameObject.transform.Find("Image").gameObject, false, true, fadeOutOnPickup);
	    }

	    // Rewinds every state of each pickup animation to its start; Sample applies that pose
	    // before Stop, so the objects don't stay on their last frame.
	    if (PickUpAnimation != null)
	    {
	        foreach (Animation PA in PickUpAnimation)
	        {
	            foreach (AnimationState state in PA)
	            {
	                state.time = 0f;
	            }
	            PA.Sample();
	            PA.Stop();
	        }
	    }
	}

	/// <summary>
	/// Pickup-style levels point at the pickup spot until pickedUp is set, then at the final spot;
	/// every other type always uses the final spot.
	/// </summary>
	public GameObject getCurrentSpot()
	{
		if (CurrentParkingRequired == TypeOfParking.Pickup || CurrentParkingRequired == TypeOfParking.Trailer || CurrentParkingRequired == TypeOfParking.Takeover)
		{
			if (!pickedUp)
				return ALRORIOSingleton<TargetPickupSpot>.I.gameObject;
			else
				return ALRORIOSingleton<TargetSpot>.I.gameObject;
		}
		else
		{
			return ALRORIOSingleton<TargetSpot>.I.gameObject;
		}
	}

	/// <summary>
	/// Depth-first search by name: direct children are checked first, then each child's subtree in
	/// order, returning the first match or null.
	/// </summary>
	GameObject FindChild (Transform parent, string name)
	{
	    Transform NameTransform = parent.FindChild(name);

        if (NameTransform)
			return NameTransform.gameObject;
		
		foreach (Transform child in parent)
		{
			GameObject GO = FindChild(child, name);
		    if (GO)
                return GO;
		}
        return null;
	}


    void Update()
    {
        if (ALRORIOSingleton<ReferenceManager>.I.carControl.enabled)
        {
            CheckParking();
        }
    }

	void CheckParking()
	{
		// No parking counts while the player's fire object is active.
		if (ALRORIOSingleton<ReferenceManager>.I.player.fire != null && ALRORIOSingleton<ReferenceManager>.I.player.fire.activeSelf == true)
			return;

		if (CurrentParkingRequired == TypeOfParking.Pickup || CurrentParkingRequired == TypeOfParking.Trailer || CurrentParkingRequired == TypeOfParking.Takeover)
        {
			if (!pickedUp)
            {

				if (CheckSpot(ALRORIOSingleton<TargetPickupSpot>.I.transform))
                {

					if (CurrentParkingRequired == TypeOfParking.Trailer)
					{
		            // For a trailer, reaching the spot isn't enough: until the collision detector
		            // reports contact, the method returns without marking the pickup and tries
		            // again next frame. On contact, the hinge joins the player's rigidbody and the
		            // limiter is disabled.
		            if (ALRORIOSingleton<TrailerColisionDetection>.I.colided)
					{
						trailerHingeJoint.hingeJoint.connectedBody = ALRORIOSingleton<ReferenceManager>.I.player.rigidbody;
						trailerHingeLimiter.SetActive(false);
					}

					else
						return;
					}
					else if (CurrentParkingRequired == TypeOfParking.Takeover)
					{
						// Takeover moves control from vehicle 0 to vehicle 1: the first car is
						// braked, stopped and silenced, the second gets its visuals and audio, and
						// selection switches to index 1.
						var vehicles = ALRORIOSingleton<VehicleSelection>.I.PlayableVehicles;

						vehicles[0].GetComponent<CarVisuals>().enabled = false;
						vehicles[0].GetComponent<CarControl>().handbrakeInput = 1f;
						vehicles[0].rigidbody.velocity = Vector3.zero;
						vehicles[0].transform.Find("Audio").gameObject.SetActive(false);
						vehicles[1].GetComponent<CarVisuals>().enabled = true;
						vehicles[1].transform.Find("Audio").gameObject.SetActive(true);
						if (vehicles[1].transform.Find("AudioStart"))
							vehicles[1].transform.Find("AudioStart").gameObject.SetActive(true);

						ALRORIOSingleton<VehicleSelection>.I.currentVehicleIndex = 1;
						ALRORIOSingleton<VehicleSelection>.I.SelectVehicle();
					}

					// Setting pickedUp makes later frames test TargetSpot instead of the pickup
					// spot.
					StartCoroutine(ALRORIOSingleton<GameManager>.I.OnPickup());
					pickedUp = true;
                }
            }


            else
            {
				if (CheckSpot(ALRORIOSingleton<TargetSpot>.I.transform))
					ALRORIOSingleton<GameManager>.I.OnWin();
			}
        }


        else
        {
			// Normal and Racing levels have a single stage, so parking at TargetSpot wins.
			if (CheckSpot(ALRORIOSingleton<TargetSpot>.I.transform))
				ALRORIOSingleton<GameManager>.I.OnWin();
		}
	}

	public void FadePickupItems()
	{
		// Only Pickup, Normal and Racing levels swap items here: the ground item fades out and the
		// carried copy fades in, not instantly.
		if (CurrentParkingRequired != TypeOfParking.Trailer && CurrentParkingRequired != TypeOfParking.Takeover)
        {
			FadeItem(pickupItem, true, false, crossFadeOnPickup);
			FadeItem(pickupPlayerItem, false, false, crossFadeOnPickup);
		}
        // The pickup spot's Image child fades out for every type when fadeOutOnPickup is set.
        if (fadeOutOnPickup)
            FadeItem(ALRORIOSingleton<TargetPickupSpot>.I.gameObject.transform.Find("Image").gameObject, true, false, fadeOutOnPickup);
	}

	public void FadeWinItems()
	{
		// On delivery in Pickup levels, the delivered item is shown and the carried copy fades
		// out.
		if (CurrentParkingRequired == TypeOfParking.Pickup)
        {
			FadeItem(deliverItem, false, false, crossFadeOnPickup);
			FadeItem(pickupPlayerItem, true, false, crossFadeOnPickup);
		}
	}

	/// <summary>
	/// fadeOut true hides and false shows, instant skips the animation, and alphaFade adds a
	/// FadeScript when one is missing; children get the same settings before the object itself.
	/// </summary>
	void FadeItem(GameObject go, bool fadeOut, bool instant, bool alphaFade)
	{
		if (go == null)
			return;

		// The box collider is enabled only while the object is being shown.
		if (go.GetComponent<BoxCollider>() != null)
			go.GetComponent<BoxCollider>().enabled = !fadeOut;

		foreach (Transform child in go.transform)
		{
			FadeItem(child.gameObject, fadeOut, instant, alphaFade);
		}

		if (alphaFade && go.GetComponent<FadeScript>() == null)
			go.AddComponent<FadeScript>();

		FadeScript FS = go.GetComponent<FadeScript>();

        // With a FadeScript, the object is activated first so the fade can run, even when hiding;
        // without one, the object is simply switched on or off.
        if (FS != null)
        {
            if (!go.activeSelf)
                go.SetActive(true);

            if(instant)
			    FS.FadeInstant(fadeOut);
			else if (fadeOut)
				FS.FadeOut();
			else
				FS.FadeIn();
        }

        else if (fadeOut)
            go.SetActive (false);

        else
            go.SetActive (true);
    }

	bool CheckSpot(Transform t)
	{
		Transform PlayerTransform = ALRORIOSingleton<ReferenceManager>.I.player.transform;

		// A ParkingObject child, if present, replaces the player's or the spot's own transform as
		// the point measured.
		if (ALRORIOSingleton<ReferenceManager>.I.player.GetComponentInChildren<ParkingObject>() != null)
			PlayerTransform = ALRORIOSingleton<ReferenceManager>.I.player.GetComponentInChildren<ParkingObject>().transform;

		if (t.GetComponentInChildren<ParkingObject>() != null)
			t = t.GetComponentInChildren<ParkingObject>().transform;

		_angle = Vector3.Angle(t.forward, PlayerTransform.forward);
		_distance = Vector3.Distance(PlayerTransform.position, t.position);

		// Racing needs only the distance; if that fails, the ordinary checks below still run.
		if(CurrentParkingRequired == TypeOfParking.Racing)
			if (_distance < _distThreshold)
				return true;

		if (_distance < _distThreshold)
        {
           
            // Either facing counts. With a 15 degree threshold, 10 passes as aligned and 170
            // passes because |170 - 180| = 10, while 90 fails both. The car must also be moving
            // slower than 1 unit per second.
            if (_angle < _angleThreshold || Mathf.Abs(_angle - 180f) < _angleThreshold)
            {
                if (ALRORIOSingleton<ReferenceManager>.I.player.rigidbody.velocity.magnitude < 1f)
                {
                    return true;
                }
            }
        }
        // Only failed checks reach this log, since success returns above.
        if (debug)
        {
            Debug.Log("Angle Is || " + _angle + " AngleThreshold Is || " + _angleThreshold + " Distance Threshold Is || " + _distThreshold);    
        }
		return false;
	}

	public bool IsPickedUp()
	{
		return pickedUp;
	}
}
