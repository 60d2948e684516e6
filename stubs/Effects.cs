// Stand-ins for the camera add-ons and touch buttons: Camera Shake (Thinksquirrel), the CC_ image
// effects, Fisheye and NoiseAndGrain, and the virtual touch buttons (VCButtonBase). Values only;
// a change a player would see is printed.
using System.Collections.Generic;
using UnityEngine;

namespace Thinksquirrel.Utilities
{
	public static class CameraShake
	{
		public static void ShakeAll() { Engine.Say("Camera shake"); }
	}
}

public class ImageEffect : MonoBehaviour
{
	internal override void OnEnabledChanged() { Engine.Say(GetType().Name + (enabled ? " on" : " off")); }
}

public class CC_Pixelate : ImageEffect { public float scale = 80f; }

public class CC_AnalogTV : ImageEffect { }

public class Fisheye : ImageEffect { public float strengthX = -0.2f; }

public class NoiseAndGrain : ImageEffect { }

/// <summary>A named touch button; the host presses it through the input button of the same name.</summary>
public class VCButtonBase
{
	static readonly Dictionary<string, VCButtonBase> instances = new Dictionary<string, VCButtonBase>();
	readonly string name;
	VCButtonBase(string name) { this.name = name; }

	public static VCButtonBase GetInstance(string name)
	{
		if (!instances.TryGetValue(name, out var b)) instances[name] = b = new VCButtonBase(name);
		return b;
	}

	public bool Pressed => Input.GetButton(name);
	public bool PressBeganThisFrame => Input.GetButtonDown(name);
	public bool PressEndedThisFrame => Input.ButtonUp(name);
}
