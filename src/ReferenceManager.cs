using UnityEngine;
using System.Collections;

/// <summary>
/// Holds shortcuts to the scripts on whichever vehicle is selected. Any code that switches vehicles
/// needs RefreshRefrences called again.
/// </summary>
public class ReferenceManager : ALRORIOSingleton<ReferenceManager>
{
	[Tooltip("These are the references to the current vehicle as each vehicle has its own scripts")]
	public	CarControl		carControl;		/// Shortcut to the current vehicle's CarControl Script
	[Tooltip("These are the references to the current vehicle as each vehicle has its own scripts")]
	public	Player			player;			/// Shortcut to the current vehicle's Player Script
	[Tooltip("These are the references to the current vehicle as each vehicle has its own scripts")]
	public	ScoreSystem		scoreSystem;	/// Shortcut to the current vehicle's ScoreSystem Script

	public void Start() 
	{
        // Refreshes once now, so other scripts have references right away. It refreshes again
        // after a second, in case the selected vehicle changes during startup.
        StartCoroutine(WaitToGetReferences());
        RefreshRefrences();
    }

	IEnumerator WaitToGetReferences()
	{
		//For safety
		yield return new WaitForSeconds(1);
        RefreshRefrences();
    }

	public void RefreshRefrences()
    {
        // Each field becomes null if the selected vehicle lacks that component.
        carControl = VehicleSelection.I.SelectedVehicle.GetComponent<CarControl>();
        player = VehicleSelection.I.SelectedVehicle.GetComponent<Player>();
        scoreSystem = VehicleSelection.I.SelectedVehicle.GetComponent<ScoreSystem>();
    }
}
