/*
 * Moves a police object that chases the player after the pickup, closing in as the level clock
 * runs down. While in game, or on a menu screen whose name contains "Failed", and once
 * ParkingChecker reports a pickup, it turns on its audio and children and is placed behind the
 * player each frame. In any other state, Reset hides it and places it behind the pickup spot.
 */
using UnityEngine;

public class PoliceModule : MonoBehaviour 
{
	public int StartPositionBehind = 100;
	public int EndPositionBehind = 3;

	void Start()
	{
		Reset ();
	}

	void Update()
	{ if(ALRORIOSingleton<GameManager>.I.inGame||Menu.Instance.ActiveMenuScreen.name.IndexOf("Failed") > -1)
			{if (ALRORIOSingleton<ParkingChecker>.I.IsPickedUp())
				{if (GetComponent<AudioSource>().enabled == false)
					{GetComponent<AudioSource>().enabled = true;
						foreach (Transform child in transform)
						{child.gameObject.SetActive(true);}
					}
					
					Vector3 startPos = ALRORIOSingleton<ReferenceManager>.I.player.transform.position - ALRORIOSingleton<ReferenceManager>.I.player.transform.forward * StartPositionBehind;
					Vector3 endPos = ALRORIOSingleton<ReferenceManager>.I.player.transform.position - ALRORIOSingleton<ReferenceManager>.I.player.transform.forward * EndPositionBehind; 
					
					// Share of the level time already used: with TimeToComplete 60 and 45 seconds
					// left it is 0.25, which places it 100 + (3 - 100) * 0.25 = 75.75 units behind
					// the player.
					float lerpAmount = 1 - ALRORIOSingleton<MinuteCounter>.I.GetLeftTime() / ALRORIOSingleton<MinuteCounter>.I.GetLevelData().TimeToComplete;
					
					transform.position = Vector3.Lerp(startPos, endPos, lerpAmount);	
					// Spins it in place at 360 degrees per second about its own up axis.
					transform.RotateAround(transform.position, transform.up, 360 * Time.deltaTime);}
				else
				{Reset ();
				}}
			else
			{if (GetComponent<AudioSource>().enabled == true)
				{Reset ();}
			}
	}

	public void Reset()
	{	//Reset when the game Ends
		GetComponent<AudioSource>().enabled = false;
		transform.position = ALRORIOSingleton<TargetPickupSpot>.I.transform.position - ALRORIOSingleton<TargetPickupSpot>.I.transform.forward * StartPositionBehind;
		foreach(Transform child in transform)
		{child.gameObject.SetActive(false);}
	}
}
