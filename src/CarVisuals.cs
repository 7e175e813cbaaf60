using UnityEngine;

/// <summary>
/// A vehicle's visuals, on while it is the one being driven.
/// </summary>
public class CarVisuals : MonoBehaviour
{
}
