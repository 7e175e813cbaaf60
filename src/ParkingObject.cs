using UnityEngine;

/// <summary>
/// Marks the point of a car or spot that ParkingChecker measures.
/// </summary>
public class ParkingObject : MonoBehaviour
{
}
