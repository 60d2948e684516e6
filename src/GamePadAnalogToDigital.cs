/*
 * Turns the gamepad d-pad axes, which report a held direction every frame, into one-frame presses.
 * The coroutine copies an axis value beyond ±0.1 into a static field for a single frame, then
 * zeroes it and latches a flag. The flag clears only when the axis reads exactly 0, so holding the
 * pad produces a single press.
 */
using UnityEngine;
using System.Collections;

public class GamePadAnalogToDigital : MonoBehaviour
{
	public static float verticalAxisInputValue = 0;
	public static float horizontalAxisInputValue;
	bool hasPressedVerticalDirectionalPad,
		 hasPressedHorizontalDirectionalPad;

	void Start()
	{
		StartCoroutine("DetectGamePadAxisInputs");
	}


	IEnumerator DetectGamePadAxisInputs()
	{
		// detect up/down presses on gamepad directional pad
		while (true)
		{
			
			if (Input.GetAxis("GamePadVerticalDPad") > 0.1f || Input.GetAxis("GamePadVerticalDPad") < -0.1f)
			{
				if (!hasPressedVerticalDirectionalPad)
				{
					verticalAxisInputValue = Input.GetAxis("GamePadVerticalDPad");
					// Other scripts can see the value for exactly this one frame before it is
					// zeroed.
					yield return 0;
					verticalAxisInputValue = 0;
					hasPressedVerticalDirectionalPad = true;
				}
			}

			if (Input.GetAxis("GamePadVerticalDPad") == 0)
			{
				hasPressedVerticalDirectionalPad = false;
			}

			// When the vertical branch has yielded, the horizontal axis is read one frame later
			// than the vertical one.
			if (Input.GetAxis("GamePadHorizontalDPad") > 0.1f || Input.GetAxis("GamePadHorizontalDPad") < -0.1f)
			{
				if (!hasPressedHorizontalDirectionalPad)
				{
					horizontalAxisInputValue = Input.GetAxis("GamePadHorizontalDPad");
					yield return 0;
					horizontalAxisInputValue = 0;
					hasPressedHorizontalDirectionalPad = true;
				}
			}

			if (Input.GetAxis("GamePadHorizontalDPad") == 0)
			{
				hasPressedHorizontalDirectionalPad = false;
			}

			yield return null;
		}
	}
}
