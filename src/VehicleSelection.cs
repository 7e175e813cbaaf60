/*
 * Keeps the vehicles the player may drive and the chosen one; SelectVehicle takes the one at
 * currentVehicleIndex, then has ReferenceManager refresh what it points to.
 */
using UnityEngine;

public class VehicleSelection : ALRORIOSingleton<VehicleSelection>
{
	public GameObject[] PlayableVehicles;
	public int currentVehicleIndex;
	public GameObject SelectedVehicle;

	protected override void Awake()
	{
		base.Awake();
		// Set before ReferenceManager.Start reads it.
		SelectedVehicle = PlayableVehicles[currentVehicleIndex];
	}

	public void SelectVehicle()
	{
		SelectedVehicle = PlayableVehicles[currentVehicleIndex];
		ALRORIOSingleton<ReferenceManager>.I.RefreshRefrences();
	}
}
