/*
 * Reads keyboard, accelerometer, touch-button or gamepad input each frame and turns it into three
 * actions on the movement model: lateral translation (-1, 0 or 1), 90-degree wall-ride key states,
 * and 180-degree flips. Static flags gate each action and are toggled from outside, as the
 * tutorial does. A coroutine switches between keyboard and gamepad modes based on whichever was
 * pressed last.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{

	/// <summary>
	/// Static gates shared by all instances, which TutorialManager switches on one by one.
	/// </summary>
	public static bool flipEnabled = true;
	public static bool translateEnabled = true;
	public static bool wallrideEnabled = true;
	
	public PlayerMovementModel pm;
	/// <summary>
	/// These three mode flags are not exclusive. Update picks its branches from their combination,
	/// and only gamePadEnabled changes at runtime here.
	/// </summary>
	public bool accelerometerEnabled = false;
	public bool mobileTouch = false;
	public bool gamePadEnabled = false;
	
	void Start()
	{
		StartCoroutine("GamePadSwitcher");
	}
	
	/// <summary>
	/// Switches between keyboard and gamepad on whichever was used last; a press that causes the
	/// switch also makes its flip, while flips are enabled, so it is not lost.
	/// </summary>
	IEnumerator GamePadSwitcher()
	{
		while(true)
		{
			// The coroutine resumes after Update within a frame. The press that triggers a switch
			// has therefore already been read under the old mode, which is why the flip is made
			// here rather than left to Update.
			yield return null;
			
			// Coroutines run on while the component is disabled; the controls are off then.
			if(!enabled)
			{
				continue;
			}
			
			if(gamePadEnabled == true)
			{
				if(	Input.GetKeyDown(KeyCode.RightArrow) 
					|| Input.GetKeyDown(KeyCode.LeftArrow)
					|| Input.GetKeyDown(KeyCode.A)
					|| Input.GetKeyDown(KeyCode.D)
					)
				{
					gamePadEnabled = false;
				}
				
				else if(Input.GetKeyDown(KeyCode.UpArrow) 
					|| Input.GetKeyDown(KeyCode.DownArrow)
					|| Input.GetKeyDown(KeyCode.Space)
					|| Input.GetKeyDown(KeyCode.W)
					|| Input.GetKeyDown(KeyCode.S)
					)
				{
					gamePadEnabled = false;
					if(flipEnabled)
					{
						ControlKeyboard180DegreesFlip();
					}
				}
			}
			
			else if(gamePadEnabled == false)
			{
				if(Input.GetAxis("GamePadHorizontal") > 0.5f || Input.GetAxis("GamePadHorizontal") < -0.5f)
				{
					gamePadEnabled = true;
				}
				
				else if(Input.GetButtonDown("GamePadJump"))
				{
					gamePadEnabled = true;
					if(flipEnabled)
					{
						ControlGamePad180DegreesFlip();
					}
				}
			}
		}
	}

	void Update()
	{
		// Check for mobile accelerometer or keyboard input or touch or gamepad
		if(accelerometerEnabled == false && mobileTouch == false && gamePadEnabled == false)
		{
			if(translateEnabled)
			{
				ControlKeyboardTranslation();
			}
			if(wallrideEnabled)
			{
				ControlKeyboard90DegreesFlip();
			}
			if(flipEnabled)
			{
				if( Input.GetKeyDown(KeyCode.UpArrow) 
					|| Input.GetKeyDown(KeyCode.DownArrow) 
					|| Input.GetKeyDown(KeyCode.W)
					|| Input.GetKeyDown(KeyCode.Space)
					)
				{
					ControlKeyboard180DegreesFlip();
				}
			}
			
			
		}
			
		if(accelerometerEnabled == true && mobileTouch == false && gamePadEnabled == false)
		{
			if(translateEnabled)
			{
				ControlAccelerometerTranslation();
			}
			if(flipEnabled)
			{
				ControlAccelerometer180DegreesFlip();
			}
			if(wallrideEnabled)
			{
				ControlAccelerometer90DegreesFlip();
			}
		}
		
		// Touch and gamepad are checked independently, so if both flags are set, both branches run
		// in the same frame.
		if(mobileTouch == true)
		{
			if(translateEnabled)
			{
				ControlTouchTranslation();
			}
			if(flipEnabled)
			{
				ControlTouch180DegreesFlip();
			}
			if(wallrideEnabled)
			{
				ControlTouch90DegreesFlip();
			}
		}
		
		if(gamePadEnabled == true)
		{
			if(translateEnabled)
			{
				ControlGamePadTranslation();
			}
			
			if(wallrideEnabled)
			{
				ControlGamePad90DegreesFlip();
			}
			
			if(flipEnabled)
			{
				if(Input.GetButtonDown("GamePadJump"))
				{
					ControlGamePad180DegreesFlip();
				}
			}
		}
	}
	
	/// <summary>
	/// Sends -1 for left, 1 for right and 0 for none. It also sends 0 when both sides are held, for
	/// example A together with RightArrow.
	/// </summary>
	void ControlKeyboardTranslation()
	{
		if(
			!Input.GetKey(KeyCode.LeftArrow)
			&& !Input.GetKey(KeyCode.A)
			&& !Input.GetKey(KeyCode.RightArrow)
			&& !Input.GetKey(KeyCode.D)
			)
		{
			// You aren't moving laterally
			pm.TranslateLaterally(0);
		}
		
		// Simulataneous
		else if(
			Input.GetKey(KeyCode.LeftArrow) 
			|| Input.GetKey(KeyCode.A)
			)
		{
			if(Input.GetKey(KeyCode.RightArrow) 
			|| Input.GetKey(KeyCode.D))
			{
				pm.TranslateLaterally(0);
			}
			
			else
			{
				pm.TranslateLaterally(-1);
			}
		}
		
		else if(
			Input.GetKey(KeyCode.RightArrow)   
			|| Input.GetKey(KeyCode.D))
		{
			pm.TranslateLaterally(1);
		}
		
		// This runs after the direction above, so in a frame where one side key is released, the
		// final value sent is 0 even if the other side is still held. The held side takes effect
		// again in the next frame.
		if(Input.GetKeyUp(KeyCode.LeftArrow) 
				|| Input.GetKeyUp(KeyCode.RightArrow)
		|| Input.GetKeyUp(KeyCode.A) 
		|| Input.GetKeyUp(KeyCode.D))
		{
			pm.TranslateLaterally(0);
		}
	}
	
	void ControlKeyboard180DegreesFlip()
	{
		pm.Flip180Degrees();
		MasterAudio.PlaySoundAndForget("Flip");
	}
	
	/// <summary>
	/// Keeps a held state per side in the model, -1 for left and 1 for right, which is set while a
	/// key is down and cleared on its release.
	/// </summary>
	void ControlKeyboard90DegreesFlip()
	{
		// Left
		if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
		{
			pm.SetKeyPressed(-1, true);
		}
		// Right
		if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
		{
			pm.SetKeyPressed(1, true);
		}
		
		// When keys are let up
		if(Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
		{
			pm.SetKeyPressed(-1, false);
		}
		
		// Right
		if(Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
		{
			pm.SetKeyPressed(1, false);
		}
	}
	
	void ControlGamePadTranslation()
	{
		if(Input.GetAxis("GamePadHorizontal") < -0.1f)
	    {
			pm.TranslateLaterally(-1);
	    }
		else if(Input.GetAxis("GamePadHorizontal") > 0.1f)
	    {
			pm.TranslateLaterally(1);
	    }
		// Return to center
		else
		{
			pm.TranslateLaterally(0);
		}
	}
	
	void ControlGamePad180DegreesFlip()
	{
		pm.Flip180Degrees();
		MasterAudio.PlaySoundAndForget("Flip");
	}
	
	/// <summary>
	/// The axis has a dead zone of ±0.1. For example, -0.5 sets the left side held, clears the
	/// right side, and leaves left set. A value at or near 0 clears both.
	/// </summary>
	void ControlGamePad90DegreesFlip()
	{
		if(Input.GetAxis("GamePadHorizontal") < -0.1f)
        {
            pm.SetKeyPressed(-1, true);
        }
        if(Input.GetAxis("GamePadHorizontal") > 0.1f)
        {
            pm.SetKeyPressed(1, true);
        }
		
		// When keys are let up
        if(Input.GetAxis("GamePadHorizontal") > -0.1f)
        {
            pm.SetKeyPressed(-1, false);
        }
        if(Input.GetAxis("GamePadHorizontal") < 0.1f)
        {
            pm.SetKeyPressed(1, false);
        }
		
	}
	
	void ControlTouchTranslation()
	{
		
		// Left and right buttons pressed together cancel out to 0, as they do on the keyboard.
		if((VCButtonBase.GetInstance("LeftButton").Pressed == false) && (VCButtonBase.GetInstance("RightButton").Pressed == false))
		{
			// You aren't moving laterally
			pm.TranslateLaterally(0);
		}
		
		// Simulataneous
		else if((VCButtonBase.GetInstance("LeftButton").Pressed == true) && (VCButtonBase.GetInstance("RightButton").Pressed == true))
		{
			pm.TranslateLaterally(0);
		}
		
		// Left
		else if(VCButtonBase.GetInstance("LeftButton").Pressed == true)
		{
			pm.TranslateLaterally(-1);
		}
		
		// Right
		else if(VCButtonBase.GetInstance("RightButton").Pressed == true)
		{
			pm.TranslateLaterally(1);
		}
		
			
		// As with the keyboard, a release in this frame forces 0 after any direction set above.
		if(VCButtonBase.GetInstance("LeftButton").PressEndedThisFrame == true || VCButtonBase.GetInstance("RightButton").PressEndedThisFrame == true)
		{
			pm.TranslateLaterally(0);
		}
		
		
	}
	
	void ControlTouch180DegreesFlip()
	{
		if(VCButtonBase.GetInstance("UpButton").PressBeganThisFrame == true)
		{
			pm.Flip180Degrees();
			MasterAudio.PlaySoundAndForget("Flip");
		}
	}
	
	void ControlTouch90DegreesFlip()
	{
		// Left
		if(VCButtonBase.GetInstance("LeftButton").Pressed == true)
		{
			pm.SetKeyPressed(-1, true);
		}
		
		// Right
		if(VCButtonBase.GetInstance("RightButton").Pressed == true)
		{
			pm.SetKeyPressed(1, true);
		}
		
		
		// When fingers let up
		if(VCButtonBase.GetInstance("LeftButton").PressEndedThisFrame == true)
		{
			pm.SetKeyPressed(-1, false);
		}
		
		if(VCButtonBase.GetInstance("RightButton").PressEndedThisFrame == true)
		{
			pm.SetKeyPressed(1, false);
		}
	}
	
	/// <summary>
	/// Tilt beyond ±0.1 moves the player. A value of exactly ±0.1 matches no branch, so the last
	/// translation stays.
	/// </summary>
	void ControlAccelerometerTranslation()
	{
		if(Input.acceleration.x < 0.1f && Input.acceleration.x > -0.1f)
		{
			// You aren't moving laterally
			pm.TranslateLaterally(0);
		}
		else if(Input.acceleration.x < -0.1f)
		{
			pm.TranslateLaterally(-1);
		}
		else if(Input.acceleration.x > 0.1f)
		{
			pm.TranslateLaterally(1);
		}
	}
	
	void ControlAccelerometer180DegreesFlip()
	{
		// A flip is made when the first touch begins, whatever its position on screen.
		if(Input.touchCount > 0)
        {
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				pm.Flip180Degrees();
			}
		}
	}
	
	void ControlAccelerometer90DegreesFlip()
	{
		// Each tilt direction sets its own side and clears the other. Inside the ±0.1 dead zone
		// nothing changes, so the last side stays held.
		if(Input.acceleration.x < -0.1f)
        {
            pm.SetKeyPressed(-1, true);
			pm.SetKeyPressed(1, false);
        }
        if(Input.acceleration.x > 0.1f)
        {
            pm.SetKeyPressed(1, true);
			pm.SetKeyPressed(-1, false);
		}
	}
}
