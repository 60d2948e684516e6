using UnityEngine;

/// <summary>
/// Sets the fog colour for each level from its list.
/// </summary>
public class FogColourChanger : MonoBehaviour {
	public Color[] fogColours;

	private static FogColourChanger _instance;

	public static FogColourChanger Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(FogColourChanger)) as FogColourChanger;
			}
			return _instance;
		}
	}

	public void SetFogColour(int levelIndex){
		RenderSettings.fogColor = fogColours[levelIndex];
	}
}
