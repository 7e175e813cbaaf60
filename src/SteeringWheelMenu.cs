/*
 * Inspector settings with defaults only: a 256-unit wheel whose rect starts 20 units from the
 * bottom-left corner, turning at most 180 degrees and drawn at 0.65 alpha while untouched.
 */
using UnityEngine;

/// <summary>
/// The steering wheel's settings, read by SteeringWheel.ResetWheel.
/// </summary>
public class SteeringWheelMenu : ALRORIOSingleton<SteeringWheelMenu>
{
	[Tooltip("x and y are the offset from the bottom left corner, width is the size")]
	public Rect Position = new Rect(20, 20, 256, 256);
	public float maximumAngle = 180;
	public Vector2 deltaPivot = Vector2.zero;
	public float wheelFreeSpeed = 200;
	[Tooltip("A blank placeholder")]
	public Texture2D Texture = new Texture2D();
	public bool alphaWhenNotPressed = true;
	public float alphaWhenNotPressedValue = 0.65f;
	public float alphaWhenPressedValue = 1.0f;
}
