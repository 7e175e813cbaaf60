/*
 * Holds a vehicle's health and fire object; ResetHealth refills health to maxHealth.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	[Tooltip("Active while the car burns")]
	public GameObject fire;
	public float maxHealth = 100;
	public float health = 100;

	public void ResetHealth()
	{
		health = maxHealth;
	}
}
