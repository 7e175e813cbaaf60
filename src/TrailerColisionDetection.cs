using UnityEngine;

/// <summary>
/// Sits on the trailer's hitch. colided is set once the player's vehicle enters its trigger.
/// </summary>
public class TrailerColisionDetection : ALRORIOSingleton<TrailerColisionDetection>
{
	public bool colided;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == ALRORIOSingleton<ReferenceManager>.I.player.gameObject)
			colided = true;
	}
}
