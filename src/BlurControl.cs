/*
 * Raises or lowers the material's "_blurSizeXY" float by one unit per second while "Up" or "Down"
 * is held, keeps it between 0 and 20, and shows the current value on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour
{
	float value;
	
	void Start()
	{
		value = 0f;
		renderer.material.SetFloat("_blurSizeXY", value);
	}
	
	void Update()
	{
		if (Input.GetButton("Up"))
		{	
			value += Time.deltaTime;
			if (value > 20f)
			{
				value = 20f;
			}
		
			renderer.material.SetFloat("_blurSizeXY",value);
		}
		else if (Input.GetButton("Down"))
		{
			value = (value - Time.deltaTime) % 20f;
			if (value < 0f)
			{
				value = 0f;
			}
		
			renderer.material.SetFloat("_blurSizeXY",value);
		}
	}
	
	void OnGUI()
	{
		GUI.TextArea(new Rect(10f, 10f, 200f, 50f), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value);
	}
}
