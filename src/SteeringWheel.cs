using UnityEngine;

/// <summary>
/// A touch-driven steering wheel drawn with OnGUI. GetAngle turns its rotation into a steering
/// input from -1 to 1.
/// </summary>
public class SteeringWheel : ALRORIOSingleton<SteeringWheel>
{
	private float			maximumAngle = 180;					/// The maximum angle from 0 that the wheel can be steered
	private float			wheelAngle;							/// The current angle of the wheel
	private bool			wheelBeingHeld;						/// Is the wheel being held?
	private float			wheelSize = 256;					/// The wheel size in pixels

	private Rect			wheelPosition;						/// The rect of the wheel
	private Vector2			wheelCenter;						/// The pixel center of the wheel
	private float 			wheelTempAngle;						/// The angle before the wheel is released from being held

    private Texture2D       wheelTexture;

    private Vector2 deltaPivot		= Vector2.zero;
	private float wheelFreeSpeed 				= 200;				/// The speed of the wheel springing back to centre
	private bool alphaWhenNotPressed				= true;				/// Should the wheel be half-transparent when not held?
	private float alphaWhenNotPressedValue		= 0.65f;			/// The transparency of the wheel when not held
	private float alphaWhenPressedValue			= 1.0f;				/// The transparency of the wheel when held
    private Vector2 ScreenOffset                 = new Vector2(20,20);
	private int touchId = -1;

	public void Start()
	{
		//Varibale Adaptation
		float scale = Menu.getScale();
        // Truncated to whole pixels. ResetWheel calls Start again, so the menu's width is scaled
        // here too.
        wheelSize = (int)(wheelSize * scale);

        wheelBeingHeld				= false;												// The is currently not being touched
        // The rect is in GUI space, with y from the top, and wheelCenter is in touch space, with y
        // from the bottom. With a height of 1080, size 256, offset 20 and scale 1, the rect's y is
        // 804 and the center's y is 148.
        wheelPosition  				= new Rect(ScreenOffset.x * scale, Screen.height - wheelSize-ScreenOffset.y*scale, wheelSize, wheelSize);	// This sets the steering wheel position and size
        wheelCenter 				= new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, Screen.height - wheelPosition.y - wheelPosition.height * 0.5f);
        wheelAngle					= 0.0f;																	// Set the wheel angle to 0			
        
	}

	public void ResetWheel()
    {
	    wheelBeingHeld = false;
	    wheelAngle = 0;
        
        wheelSize = SteeringWheelMenu.I.Position.width;
        ScreenOffset.x = SteeringWheelMenu.I.Position.x;
        ScreenOffset.y = SteeringWheelMenu.I.Position.y;
        maximumAngle = SteeringWheelMenu.I.maximumAngle;
        deltaPivot = SteeringWheelMenu.I.deltaPivot;
        wheelFreeSpeed	= SteeringWheelMenu.I.wheelFreeSpeed;        
        wheelTexture = SteeringWheelMenu.I.Texture;        
        alphaWhenNotPressed	= SteeringWheelMenu.I.alphaWhenNotPressed;			
        alphaWhenNotPressedValue = SteeringWheelMenu.I.alphaWhenNotPressedValue;		
        alphaWhenPressedValue = SteeringWheelMenu.I.alphaWhenPressedValue;

        Start();            	   
	}
    public bool IsPressed()
    {
        return wheelBeingHeld;
    }

	public float GetAngle()
	{		
		// Scaled and negated. With a maximum of 180, a wheel angle of 90 gives -0.5.
		return -Mathf.Clamp(1/maximumAngle*wheelAngle, -1.0f,1.0f);
	}
	
	public void Update()
	{
        if (!ALRORIOSingleton<GameManager>.I.PlayerEnabled){ return; }

        if (wheelBeingHeld)			// Check if the wheel is being held
        {
            // If the wheel is being held then work out the angle on the touch in relation to the touch at the time
            // of it being held and base the wheels rotation from there
            var touchPosition = Vector2.zero;
            // find out the touch based on id because right now the first touch is not the right touch
            foreach (Touch touch in Input.touches)
            {
                // The grabbing finger is tracked by fingerId, because a touch's index in
                // Input.touches can change.
                if (touch.fingerId == touchId)
                {
                    touchPosition = touch.position;
	                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
	                {
		                wheelBeingHeld = false;
	                }
                }
            }
            // Vector2.Angle is unsigned (0 to 180), so the side of the center that the touch is on
            // picks the direction.
            float mouseAngle = Vector2.Angle(Vector2.up, touchPosition - wheelCenter);
	        float deltaFingertSteeringWheelCenter = Vector2.Distance(touchPosition, wheelCenter);
            // Within 20 pixels of the center the angle jumps around, so the wheel is not turned
            // there.
            if (deltaFingertSteeringWheelCenter > 20)
            {
                // decides the left or right
                if (touchPosition.x > wheelCenter.x)
                {
                    wheelAngle -= (mouseAngle - wheelTempAngle);
                } 
                else 
                {
                    wheelAngle += (mouseAngle - wheelTempAngle);
                }
            }
            if (wheelAngle > maximumAngle) 
            {
                wheelAngle = maximumAngle;
            } 
            else if (wheelAngle < -maximumAngle)
            {
                wheelAngle = -maximumAngle;
            }			
            wheelTempAngle = mouseAngle;
        }
        else 
        {
	        foreach (Touch touch in Input.touches)
	        {
		        if (touch.phase == TouchPhase.Began)
		        {
			        // The touch's y is flipped into GUI space before the rect test.
			        if (wheelPosition.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
			        {
				        wheelBeingHeld = true;
				        wheelTempAngle = Vector2.Angle(Vector2.up, touch.position - wheelCenter);
				        touchId = touch.fingerId;
			        }
		        }
	        }

            // there wheel isnt being touched so the wheel angle needs to turn back to 0
            if (!Mathf.Approximately(0.0f, wheelAngle)) 
            {
                // Springs back at wheelFreeSpeed degrees per second, which is about 3.3 degrees
                // per frame at 200 and 60 fps. It snaps to 0 rather than overshooting.
                var deltaWheelFreeSpeed = wheelFreeSpeed * Time.deltaTime;
                if (Mathf.Abs(deltaWheelFreeSpeed) > Mathf.Abs(wheelAngle))
                {
                    wheelTempAngle = 0;
                    wheelAngle = 0;
                } 
                else 
                {           
                    if (wheelAngle > 0) 
                    {
                        wheelAngle -= deltaWheelFreeSpeed;		
                    } 
                    else 
                    {
                        wheelAngle += deltaWheelFreeSpeed;						
                    }
                }
            }
        }		// if not being held lets spin the wheel back to the center
	}

	public void OnGUI()
	{
        if (!ALRORIOSingleton<GameManager>.I.inGame) { return; }

        // The matrix is restored after drawing, so the rotation does not affect other GUI.
        var SaveMatrix = GUI.matrix;

        // Negated because GUI rotation is clockwise for positive angles.
        GUIUtility.RotateAroundPivot(-wheelAngle, wheelPosition.center + deltaPivot);		
		
		var saveColor = Color.white;
		if ( alphaWhenNotPressed && !wheelBeingHeld ) 
		{
			saveColor.a = alphaWhenNotPressedValue;
		} 
		else 
		{
			saveColor.a = alphaWhenPressedValue;
		}		
		GUI.color = saveColor;	
		GUI.DrawTexture(wheelPosition, wheelTexture);		// draw the wheel to the screen
        GUI.matrix = SaveMatrix;
    }
}
