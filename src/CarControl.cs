using UnityEngine;

/// <summary>
/// Drives the vehicle while enabled. 1 is the handbrake fully on.
/// </summary>
public class CarControl : MonoBehaviour
{
	public float handbrakeInput;
}
