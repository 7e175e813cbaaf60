/// <summary>
/// The spot the car must be parked on to win.
/// </summary>
public class TargetSpot : ALRORIOSingleton<TargetSpot>
{
}
