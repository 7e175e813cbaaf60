/// <summary>
/// The spot of the first stage of Pickup, Trailer and Takeover. Its child "Image" marks it.
/// </summary>
public class TargetPickupSpot : ALRORIOSingleton<TargetPickupSpot>
{
}
